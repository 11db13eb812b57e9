/*
 * Parses the C# file named by the first argument and, for each method or constructor that has a
 * block or expression body, prints its name, 1-based start line, cyclomatic complexity, Halstead
 * volume (two decimals, invariant culture), line count and the maintainability index computed from
 * those three figures.
 */
using CodeMaintainibility.Calculator;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace MethodMetrics
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var root = CSharpSyntaxTree.ParseText(File.ReadAllText(args[0])).GetRoot();
            // Declarations with neither body, such as abstract or extern ones, are skipped, and
            // the type filter leaves out operators, destructors and conversion operators.
            var methods = root.DescendantNodes().OfType<BaseMethodDeclarationSyntax>()
                .Where(m => m is MethodDeclarationSyntax || m is ConstructorDeclarationSyntax)
                .Where(m => m.Body != null || m.ExpressionBody != null);

            foreach (var method in methods)
            {
                var name = method is MethodDeclarationSyntax m ? m.Identifier.Text : ((ConstructorDeclarationSyntax)method).Identifier.Text;
                // The line span is zero-based, so one is added.
                var line = method.GetLocation().GetLineSpan().StartLinePosition.Line + 1;
                var cc = new CyclomaticComplexityCalculator().GetMethodScore(method);
                var hv = new HalsteadVolumeCalculator().GetMethodScore(method);
                var loc = new NumberOfLinesCalculator().GetMethodScore(method);
                var mi = new MaintainabilityIndexCalculator().Calculate(cc, hv, loc);
                Console.WriteLine($"{name} (line {line}): CC {cc}, HV {hv.ToString("F2", CultureInfo.InvariantCulture)}, LOC {loc}, MI {mi}");
            }
        }
    }
}
