/*
 * Marks a method calculator whose Halstead volume score is a double.
 */
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CodeMaintainibility.Calculator
{
    public interface IHalsteadVolumeCalculator : IMethodCalculator<double>
    {
    }
}
