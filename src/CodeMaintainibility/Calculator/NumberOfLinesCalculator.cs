/*
 * Counts a method's lines as the statements directly inside each block of its body, summed over
 * all nested blocks.
 */
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System.Linq;

namespace CodeMaintainibility.Calculator
{
    public class NumberOfLinesCalculator : INumberOfLinesCalculator
    {
        public int GetMethodScore(BaseMethodDeclarationSyntax method)
        {
            var methodBlocks = method.Body?.DescendantNodesAndSelf().OfType<BlockSyntax>().ToArray();
            var blocks = methodBlocks ?? method.ExpressionBody?.DescendantNodesAndSelf().OfType<BlockSyntax>() ?? Enumerable.Empty<BlockSyntax>();

            // An expression body contains blocks only inside lambdas; when there are none, the
            // score is 1.
            if (!blocks.Any())
                return 1;

            return blocks.Select(b => b.Statements.Count).Sum();
        }
    }
}
