/*
 * Marks a method calculator that returns an integer line-count score.
 */
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CodeMaintainibility.Calculator
{
    public interface INumberOfLinesCalculator : IMethodCalculator<int>
    {
    }
}
