/*
 * Defines one scoring operation over a method-like declaration, with a covariant result type.
 */
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;

namespace CodeMaintainibility.Calculator
{
    public interface IMethodCalculator<out T>
    {
        T GetMethodScore(BaseMethodDeclarationSyntax method);
    }
}
