/*
 * Estimates a method's Halstead volume by gathering operator and operand strings into two lists
 * and then returning length times log2 of vocabulary. GetMethodScore first records each parameter
 * name, and any default value with its equals sign. It then hands the descendant nodes of the
 * body, or of the expression body, to Calculate, which appends entries to the same two lists
 * according to each node's syntax type. Length counts every entry, duplicates included, while
 * vocabulary counts distinct strings, so repeated text is merged only in the vocabulary.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Collections.Generic;
using System.Linq;

namespace CodeMaintainibility.Calculator
{
    public class HalsteadVolumeCalculator : IHalsteadVolumeCalculator
    {
        public double GetMethodScore(BaseMethodDeclarationSyntax method)
        {
            var operators = new List<string>();
            var operands = new List<string>();

            // Parameters are counted even when the method has no body.
            foreach (var param in method.ParameterList.Parameters)
            {
                operands.Add(param.Identifier.Text);
                // Default is non-null only when the parameter declares an "= value" clause.
                if (param.Default is object)
                {
                    operators.Add(param.Default.EqualsToken.Text);
                    operands.Add(param.Default.Value.ToString());
                }    
            }

            var methodNodes = (method.Body?.DescendantNodes().ToList()) ?? method.ExpressionBody?.DescendantNodes().ToList() ?? new List<SyntaxNode>();
            Calculate(methodNodes, operators, operands);

            var operators_count = operators.Count;
            var operands_count = operands.Count;

            var length = operators_count + operands_count;
            var operators_distinct_count = operators.Distinct().Count();
            var operands_distinct_count = operands.Distinct().Count();
            var vocabulary = operators_distinct_count + operands_distinct_count;
            // With a vocabulary of 0, log2 would be negative infinity, and with 1 it would be
            // zero; returning 0 keeps the result finite.
            if (vocabulary <= 1)
                return 0;

            // Example: operators "=" and "." with operands x, y, x give length 5 and vocabulary 2
            // + 2 = 4, so the volume is 5 * log2(4) = 10.
            return length * Math.Log(vocabulary, 2);
        }

		/// <summary>
		/// Only the first matching case adds entries for a node. Because the nodes list holds every
		/// descendant, inner expressions are visited on their own turn as well as appearing inside
		/// their parents' operand text.
		/// </summary>
		private void Calculate(List<SyntaxNode> nodes, List<string> operators, List<string> operands)
		{
			foreach (var node in nodes)
			{
				switch (node)
				{
					case MemberAccessExpressionSyntax member:
						operators.Add(member.OperatorToken.Text);
						// Splitting the full text on the operator token turns a.b.c into a, b and
						// c; the inner a.b is also a descendant, so its parts are added again.
						operands.AddRange(member.ToString().Split(new[] { member.OperatorToken.Text }, StringSplitOptions.RemoveEmptyEntries));
						break;
					case ConditionalAccessExpressionSyntax conditional:
						operators.Add("?.");
						operands.AddRange(conditional.ToString().Split(new[] { "?." }, StringSplitOptions.RemoveEmptyEntries));
						break;
					case InvocationExpressionSyntax invocation:
						var invocationBodyText = invocation.Expression.ToString();

						// For nameof, the arguments become the operands. Any other callee text is
						// split on dots: Console.WriteLine yields Console and WriteLine, with a
						// single "." operator.
						if (invocationBodyText == "nameof")
						{
							operators.Add("nameof");
							operands.AddRange(invocation.ArgumentList.Arguments.Select(a => a.ToString()));
						}
						else
						{
							var bodySplit = invocationBodyText.Split(new[] { "." }, StringSplitOptions.RemoveEmptyEntries);
							operands.AddRange(bodySplit);
							operators.Add(".");
						}
						break;
					case ElementAccessExpressionSyntax element:
						operands.Add(element.Expression.ToString());
						operands.AddRange(element.ArgumentList.Arguments.Select(a => a.ToString()));
						operators.Add("[]");
						break;
					case PostfixUnaryExpressionSyntax unaryExprPost:
						operands.Add(unaryExprPost.Operand.ToString());
						operators.Add(unaryExprPost.OperatorToken.ToString());
						break;
					// Each creation form adds "new" with its whole text as a single operand.
					case ObjectCreationExpressionSyntax objectCreation:
						operators.Add("new");
						operands.Add(objectCreation.ToString());
						break;
					case ArrayCreationExpressionSyntax arrayCreation:
						operators.Add("new");
						operands.Add(arrayCreation.ToString());
						break;
					case ImplicitArrayCreationExpressionSyntax _:
						operators.Add("new");
						operands.Add(node.ToString());
						break;
					case AnonymousObjectCreationExpressionSyntax anonymousCreation:
						operators.Add("new");
						operands.Add(anonymousCreation.ToString());
						break;
					case TypeOfExpressionSyntax typeOf:
						operands.Add(typeOf.Type.ToString());
						operators.Add(typeOf.Keyword.ToString());
						break;
					case CheckedStatementSyntax checkedStatement:
						operators.Add(checkedStatement.Keyword.Text);
						operands.Add(checkedStatement.Block.ToString());
						break;
					// Anonymous methods and both lambda forms all record "delegate" as the
					// operator.
					case AnonymousMethodExpressionSyntax anonymousMethod:
						operators.Add("delegate");
						operands.Add(anonymousMethod.ToString());
						break;
					case ParenthesizedLambdaExpressionSyntax lambda:
						operators.Add("delegate");
						operands.Add(lambda.ToString());
						break;
					case SimpleLambdaExpressionSyntax lambdaSimple:
						operators.Add("delegate");
						operands.Add(lambdaSimple.ToString());
						break;
					case SizeOfExpressionSyntax sizeOf:
						operators.Add(sizeOf.Keyword.Text);
						operands.Add(sizeOf.Type.ToString());
						break;
					case StackAllocArrayCreationExpressionSyntax stackAlloc:
						operators.Add(stackAlloc.StackAllocKeyword.Text);
						operands.Add(stackAlloc.Type.ToString());
						break;
					case PrefixUnaryExpressionSyntax unaryPrefix:
						operators.Add(unaryPrefix.OperatorToken.Text);
						operands.Add(unaryPrefix.Operand.ToString());
						break;
					// The target type text acts as the operator: (int)x gives the operator int and
					// the operand x.
					case CastExpressionSyntax cast:
						operators.Add(cast.Type.ToString());
						operands.Add(cast.Expression.ToString());
						break;
					case AwaitExpressionSyntax awaitExpr:
						operators.Add(awaitExpr.AwaitKeyword.Text);
						operands.Add(awaitExpr.Expression.ToString());
						break;
					case PointerTypeSyntax pointer:
						operators.Add(pointer.AsteriskToken.Text);
						operands.Add(pointer.ElementType.ToString());
						break;
					case RangeExpressionSyntax range:
						operators.Add("..");
						// Either side of a range may be omitted, as in ..^1, so each side is added
						// only when present.
						if (range.LeftOperand is object)
						{
							operands.Add(range.LeftOperand.ToString());
						}
						if (range.RightOperand is object)
						{
							operands.Add(range.RightOperand.ToString());
						}
						break;
					case SwitchStatementSyntax switchStatement:
						operators.Add(switchStatement.SwitchKeyword.Text);
						operands.Add(switchStatement.Expression.ToString());
						break;
					case BinaryExpressionSyntax binary:
						operators.Add(binary.OperatorToken.Text);
						operands.Add(binary.Left.ToString());
						operands.Add(binary.Right.ToString());
						break;
					// The condition and both branches become three separate operands.
					case ConditionalExpressionSyntax conditional:
						operators.Add(" ? ");
						operands.Add(conditional.Condition.ToString());
						operands.Add(conditional.WhenTrue.ToString());
						operands.Add(conditional.WhenFalse.ToString());
						break;
					case AssignmentExpressionSyntax assignment:
						operators.Add(assignment.OperatorToken.Text);
						operands.Add(assignment.Left.ToString());
						operands.Add(assignment.Right.ToString());
						break;
				}
			}
		}
	}
}
