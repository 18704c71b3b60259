/*
 * Compiles the code once and keeps the message of the Sprache ParseException, if one is thrown;
 * other exceptions propagate, and at most one error is recorded.
 */
using System.Collections.Generic;
using MojoSharp.Compilator;

namespace MojoSharp.Parseator.Report
{
    /// <summary>
    /// The parse errors found in a script's code.
    /// </summary>
    public class ParseReporter
    {
        private readonly List<string> _errors = new List<string>();

        public static ParseReporter Report(string code)
        {
            var report = new ParseReporter();
            try
            {
                new Compiler().Compile(code);
            }
            catch (Sprache.ParseException e)
            {
                report._errors.Add(e.Message);
            }
            return report;
        }

        public List<string> GetAllErrors()
        {
            // Returns the live list, not a copy.
            return _errors;
        }
    }
}
