/*
 * Turns complexity, Halstead volume and line count into a maintainability score, clamped at zero
 * and rounded, whose natural-log terms drop to zero for inputs of 1 or less.
 */
using System;

namespace CodeMaintainibility.Calculator
{
    public class MaintainabilityIndexCalculator : IMaintainabilityIndexCalculator
    {
        public int Calculate(int cyclomaticComplexity, double halsteadVolume, int linesOfCode)
        {
            // Example: HV 100, CC 2 and LOC 10 give 171 - 23.95 - 0.46 - 37.30 = 109.29, which
            // scales by 100/171 to 63.9 and rounds to 64.
            var score = Math.Max(0, (171 - GetHalsteadVolumePart(halsteadVolume) - 0.23 * cyclomaticComplexity - GetLinesOfCodePart(linesOfCode)) * 100 / 171);
            return (int)Math.Round(score);
        }

        private double GetHalsteadVolumePart(double halsteadVolume)
        {
            // part index: 5.2 ln(HV)
            if (halsteadVolume <= 1)
                return 0;

            return 5.2 * Math.Log(halsteadVolume);
        }
        private double GetLinesOfCodePart(int linesOfCode)
        {
            // part index: 16.2 ln(loc)
            if (linesOfCode <= 1)
                return 0;

            return 16.2 * Math.Log(linesOfCode);
        }
    }
}
