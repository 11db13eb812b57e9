/*
 * Combines complexity, Halstead volume and line count into one integer maintainability score.
 */
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CodeMaintainibility.Calculator
{
    public interface IMaintainabilityIndexCalculator
    {
        int Calculate(int cyclomaticComplexity, double halsteadVolume, int linesOfCode);
    }
}
