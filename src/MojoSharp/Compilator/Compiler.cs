/*
 * Turns script text into ByteCode in two steps. Sprache parsers build a tree of Constant,
 * Negation, Call and If nodes. Each node then emits stack instructions into one ByteCode, in
 * source order. Expressions leave one value on the stack: arguments are pushed before their Call,
 * and a call used as a statement is followed by a Pop. If statements use forward jumps whose
 * targets are filled in once the branch code exists. The parsers are static fields, so several
 * reference later fields through Parse.Ref.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sprache;

namespace MojoSharp.Compilator
{
    /// <summary>
    /// Compiles a script: statements are calls "Class.Method(args);" and "if (expr) { } else { }"
    /// blocks; arguments are strings, numbers, true/false, calls, and "!" of any of them.
    /// A malformed script throws Sprache.ParseException.
    /// </summary>
    public class Compiler
    {
        /// <summary>
        /// A parsed element that appends its instructions to the code.
        /// </summary>
        private abstract class Node
        {
            public abstract void Emit(ByteCode code);
        }

        private class Constant : Node
        {
            public object Value;
            public override void Emit(ByteCode code) { code.Instructions.Add(new Instruction { Code = OpCode.Push, Value = Value }); }
        }

        private class Negation : Node
        {
            public Node Operand;
            public override void Emit(ByteCode code)
            {
                Operand.Emit(code);
                // The operand's value is pushed first; Not then works on it.
                code.Instructions.Add(new Instruction { Code = OpCode.Not });
            }
        }

        private class Call : Node
        {
            public string ClassName;
            public string MethodName;
            public List<Node> Arguments;
            public bool Statement;

            public override void Emit(ByteCode code)
            {
                // Arguments are pushed left to right before the call.
                Arguments.ForEach(a => a.Emit(code));
                code.Instructions.Add(new Instruction { Code = OpCode.Call, ClassName = ClassName, MethodName = MethodName });
                if (Statement)
                {
                    // Every call leaves a value, so a statement call pops it.
                    code.Instructions.Add(new Instruction { Code = OpCode.Pop });
                }
            }
        }

        private class If : Node
        {
            public Node Condition;
            public List<Node> Then;
            public List<Node> Else;

            public override void Emit(ByteCode code)
            {
                Condition.Emit(code);
                var jumpToElse = new Instruction { Code = OpCode.JumpIfFalse };
                code.Instructions.Add(jumpToElse);
                Then.ForEach(n => n.Emit(code));
                var jumpToEnd = new Instruction { Code = OpCode.Jump };
                code.Instructions.Add(jumpToEnd);
                // Targets are instruction indexes. For "if (A.b()) { C.d(); }" the code is Call 0,
                // JumpIfFalse 1, Call 2, Pop 3, Jump 4, and both targets are 5.
                jumpToElse.Target = code.Instructions.Count;
                Else.ForEach(n => n.Emit(code));
                jumpToEnd.Target = code.Instructions.Count;
            }
        }

        /// <summary>
        /// A line comment yields an empty string so it can repeat alongside whitespace.
        /// </summary>
        private static readonly Parser<string> Comment =
            Parse.String("//").Then(_ => Parse.AnyChar.Except(Parse.LineEnd).Many()).Return(string.Empty);

        private static Parser<T> Token<T>(Parser<T> parser)
        {
            // Whitespace and comments are skipped before a token, but only whitespace after it.
            return from leading in Parse.WhiteSpace.Return(string.Empty).Or(Comment).Many()
                   from item in parser
                   from trailing in Parse.WhiteSpace.Many()
                   select item;
        }

        private static Parser<char> Symbol(char c)
        {
            return Token(Parse.Char(c));
        }

        /// <summary>
        /// An identifier starts with a letter and continues with letters, digits or underscores.
        /// </summary>
        private static readonly Parser<string> Identifier = Token(Parse.Identifier(Parse.Letter, Parse.LetterOrDigit.Or(Parse.Char('_'))));

        /// <summary>
        /// There are no escapes: a string ends at the next double quote.
        /// </summary>
        private static readonly Parser<Node> StringLiteral = Token(
            from open in Parse.Char('"')
            from text in Parse.CharExcept('"').Many().Text()
            from close in Parse.Char('"')
            select (Node)new Constant { Value = text });

        /// <summary>
        /// Numbers become floats read with the invariant culture, so "-1.5" parses the same under
        /// es-ES.
        /// </summary>
        private static readonly Parser<Node> NumberLiteral = Token(
            from minus in Parse.Char('-').Optional()
            from number in Parse.DecimalInvariant
            select (Node)new Constant { Value = float.Parse((minus.IsDefined ? "-" : "") + number, CultureInfo.InvariantCulture) });

        private static readonly Parser<Node> BoolLiteral =
            Token(Parse.String("true").Text().Or(Parse.String("false").Text()))
                .Select(b => (Node)new Constant { Value = b == "true" });

        private static readonly Parser<Node> CallExpression =
            from className in Identifier
            from dot in Parse.Char('.')
            from methodName in Identifier
            from args in Parse.Ref(() => Expression).DelimitedBy(Symbol(',')).Optional().Contained(Symbol('('), Symbol(')'))
            select (Node)new Call { ClassName = className, MethodName = methodName, Arguments = args.GetOrElse(Enumerable.Empty<Node>()).ToList() };

        private static readonly Parser<Node> Expression =
            StringLiteral.Or(NumberLiteral).Or(BoolLiteral)
                .Or(from not in Symbol('!') from operand in Parse.Ref(() => Expression) select (Node)new Negation { Operand = operand })
                .Or(CallExpression);

        private static readonly Parser<Node> CallStatement =
            from call in CallExpression
            from end in Symbol(';')
            select MarkStatement(call);

        private static readonly Parser<List<Node>> Block =
            Parse.Ref(() => Statement).Many().Contained(Symbol('{'), Symbol('}')).Select(s => s.ToList());

        private static readonly Parser<Node> IfStatement =
            from keyword in Token(Parse.String("if"))
            from condition in Expression.Contained(Symbol('('), Symbol(')'))
            from then in Block
            from otherwise in Token(Parse.String("else")).Then(_ => Block.Or(Parse.Ref(() => IfStatement).Select(i => new List<Node> { i }))).Optional()
            select (Node)new If { Condition = condition, Then = then, Else = otherwise.GetOrElse(new List<Node>()) };

        private static readonly Parser<Node> Statement = IfStatement.Or(CallStatement);

        /// <summary>
        /// The final token consumes whitespace and comments at the end of the script.
        /// </summary>
        private static readonly Parser<List<Node>> Program =
            from statements in Statement.Many()
            from trailing in Token(Parse.Return(string.Empty))
            select statements.ToList();

        private static Node MarkStatement(Node call)
        {
            ((Call)call).Statement = true;
            return call;
        }

        public ByteCode Compile(string source)
        {
            var code = new ByteCode();
            // End() makes text left over after the last statement throw ParseException.
            Program.End().Parse(source).ForEach(n => n.Emit(code));
            return code;
        }
    }
}
