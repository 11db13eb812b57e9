/*
 * Tests for the four calculators: each fact parses a snippet and checks one score against a hand
 * count written beside it. Halstead expectations are length times log2 of vocabulary, where the
 * vocabulary counts distinct entries in the operator and operand lists and the length counts every
 * entry. The theory checks the index at three points, one of them clamped to zero.
 */
using CodeMaintainibility.Calculator;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Linq;
using Xunit;

namespace CodeMaintainibility.Tests
{
    public class CalculatorTests
    {
        private static BaseMethodDeclarationSyntax Method(string code)
        {
            // Wrapping the snippet in class C lets a bare member parse, and First takes the first
            // method-like declaration, so each snippet holds exactly one.
            var tree = CSharpSyntaxTree.ParseText("class C { " + code + " }");
            return tree.GetRoot().DescendantNodes().OfType<BaseMethodDeclarationSyntax>().First();
        }

        [Fact]
        public void CyclomaticComplexityCountsEachDecisionPoint()
        {
            var method = Method(@"int M(int[] xs, string s, bool b)
            {
                var n = 0;
                if (b && n > 0 || b) n++;
                while (n < 3) n++;
                for (var i = 0; i < 2; i++) { continue; }
                foreach (var x in xs) n = n & x | 1;
                switch (n) { case 1: break; case int k when k > 5: break; default: goto end; }
                try { } catch { }
                end:
                return (s ?? """")?.Length > 0 ? n : 0;
            }");

            // 1 + if, &&, ||, while, for, continue, foreach, &, |, case, case pattern, default, goto, catch, ??, ?., ?:
            Assert.Equal(18, new CyclomaticComplexityCalculator().GetMethodScore(method));
        }

        [Fact]
        public void HalsteadVolumeIsLengthTimesLog2OfVocabulary()
        {
            // The two dots count as one distinct operator and the parameter matches its uses,
            // giving vocabulary 3 + 4 = 7 and length 4 + 8 = 12.
            var method = Method("void M(int a) { a += Math.Abs(a); a++; }");

            // operators: +=, . (invocation), . (member access), ++
            // operands: a (parameter), a, Math.Abs(a), Math, Abs, Math, Abs, a
            Assert.Equal(12 * Math.Log(7, 2), new HalsteadVolumeCalculator().GetMethodScore(method), 6);
        }

        /// <summary>
        /// Vocabulary is 1 + 2 = 3, since the parameter a and the use of a are one operand, and
        /// length is 1 + 3 = 4.
        /// </summary>
        [Fact]
        public void HalsteadVolumeSplitsNullConditionalAccess()
        {
            // operators: ?.; operands: a (parameter), a, b
            Assert.Equal(4 * Math.Log(3, 2), new HalsteadVolumeCalculator().GetMethodScore(Method("int M(A a) => a?.b;")), 6);
        }

        [Fact]
        public void HalsteadVolumeIsZeroForVocabularyOfOneOrLess()
        {
            // An empty method has no operators or operands, so the volume is zero rather than a
            // logarithm of zero.
            Assert.Equal(0, new HalsteadVolumeCalculator().GetMethodScore(Method("void M() { }")));
        }

        [Fact]
        public void NumberOfLinesSumsStatementsOfNestedBlocks()
        {
            // Five comes from var, if, x++, x-- and return: the nested statements count on their
            // own, while the braces of the inner block do not.
            var method = Method("void M(bool b) { var x = 1; if (b) { x++; x--; } return; }");

            Assert.Equal(5, new NumberOfLinesCalculator().GetMethodScore(method));
        }

        [Fact]
        public void ExpressionBodiedMethodIsMeasuredOnItsExpression()
        {
            // Distinct operators ?:, > and - with distinct operands a, a > 0, -a and 0 give
            // vocabulary 7, and length is 3 + 7 = 10.
            var method = Method("int M(int a) => a > 0 ? a : -a;");

            Assert.Equal(2, new CyclomaticComplexityCalculator().GetMethodScore(method));
            // operators: ?:, >, -; operands: a (parameter), a > 0, a, -a, a, 0, a
            Assert.Equal(10 * Math.Log(7, 2), new HalsteadVolumeCalculator().GetMethodScore(method), 6);
            Assert.Equal(1, new NumberOfLinesCalculator().GetMethodScore(method));
        }

        [Fact]
        public void MethodWithoutBodyIsMeasuredOnItsDeclaration()
        {
            // Only the default value adds an operator, so vocabulary and length are both 1 + 3 =
            // 4, and the bodiless declaration still scores a base complexity and line count of 1.
            var method = Method("abstract int M(int a, int b = 2);");

            Assert.Equal(1, new CyclomaticComplexityCalculator().GetMethodScore(method));
            // operators: =; operands: a, b, 2
            Assert.Equal(4 * Math.Log(4, 2), new HalsteadVolumeCalculator().GetMethodScore(method), 6);
            Assert.Equal(1, new NumberOfLinesCalculator().GetMethodScore(method));
        }

        /// <summary>
        /// Each expected figure is the worked value rounded to the nearest integer.
        /// </summary>
        [Theory]
        [InlineData(5, 100, 10, 64)] // (171 - 5.2 ln 100 - 0.23 * 5 - 16.2 ln 10) * 100 / 171 = 63.51
        [InlineData(10, 0.5, 0, 99)] // HV <= 1 and LOC <= 1 drop their parts: (171 - 2.3) * 100 / 171 = 98.65
        [InlineData(100, 1e6, 1000, 0)] // 171 - 71.84 - 23 - 111.90 < 0
        public void MaintainabilityIndexFromTheThreeFigures(int cyclomaticComplexity, double halsteadVolume, int linesOfCode, int expected)
        {
            Assert.Equal(expected, new MaintainabilityIndexCalculator().Calculate(cyclomaticComplexity, halsteadVolume, linesOfCode));
        }
    }
}
