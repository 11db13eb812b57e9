/*
 * Scores a method's cyclomatic complexity by starting at one and adding one for each branching
 * syntax node among the descendants of its block body, or of its expression body when there is no
 * block. GetMethodScore builds that node list once and passes it to the CalculateStatements
 * overloads, each of which counts the nodes of one syntax type, optionally filtered by a
 * predicate.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CodeMaintainibility.Calculator
{
    public class CyclomaticComplexityCalculator : ICyclomaticComplexityCalculator
    {
        public int GetMethodScore(BaseMethodDeclarationSyntax method)
        {
            var calc = 1; // ref: https://support.microsoft.com/pl-pl/help/2260240/visual-studio-team-system-code-metrics-cyclomatic-complexity
            // The block body is preferred when present; a declaration with neither body gets an
            // empty list, so its score stays at 1.
            var methodNodes = (method.Body?.DescendantNodes().ToList()) ?? method.ExpressionBody?.DescendantNodes().ToList() ?? new List<SyntaxNode>();

            calc += CalculateStatements<IfStatementSyntax>(methodNodes);
            calc += CalculateStatements<WhileStatementSyntax>(methodNodes);
            calc += CalculateStatements<ForStatementSyntax>(methodNodes);
            calc += CalculateStatements<ForEachStatementSyntax>(methodNodes);
            calc += CalculateStatements<CaseSwitchLabelSyntax>(methodNodes);
            calc += CalculateStatements<CasePatternSwitchLabelSyntax>(methodNodes);
            calc += CalculateStatements<DefaultSwitchLabelSyntax>(methodNodes);
            calc += CalculateStatements<ContinueStatementSyntax>(methodNodes);
            calc += CalculateStatements<GotoStatementSyntax>(methodNodes);
            // Only these five operator kinds add to the score; for example, a && b || c holds two
            // such binary nodes and adds 2.
            calc += CalculateStatements<BinaryExpressionSyntax>(methodNodes,
                d => d.Kind() == SyntaxKind.LogicalAndExpression ||
                    d.Kind() == SyntaxKind.LogicalOrExpression ||
                    d.Kind() == SyntaxKind.BitwiseAndExpression ||
                    d.Kind() == SyntaxKind.BitwiseOrExpression ||
                    d.Kind() == SyntaxKind.CoalesceExpression);
            calc += CalculateStatements<CatchClauseSyntax>(methodNodes);
            calc += CalculateStatements<ConditionalAccessExpressionSyntax>(methodNodes);
            calc += CalculateStatements<ConditionalExpressionSyntax>(methodNodes);


            return calc;
        }

        private int CalculateStatements<T>(List<SyntaxNode> methodNodes)
        {
            return methodNodes.OfType<T>().Count();
        }

        /// <summary>
        /// Counts only the nodes of type T for which the predicate returns true.
        /// </summary>
        private int CalculateStatements<T>(List<SyntaxNode> methodNodes, Func<T, bool> predicate)
        {
            return methodNodes.OfType<T>().Count(predicate);
        }
    }
}
