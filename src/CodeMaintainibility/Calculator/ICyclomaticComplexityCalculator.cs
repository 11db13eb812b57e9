/*
 * Marks a method calculator that returns an integer cyclomatic complexity score.
 */
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CodeMaintainibility.Calculator
{
    public interface ICyclomaticComplexityCalculator : IMethodCalculator<int>
    {
    }
}
