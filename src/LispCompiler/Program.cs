/*
 * Reads the one Lisp file named on the command line, then tokenizes, parses and generates C to
 * standard output. It exits 2 on wrong usage and 1 on a source or file error.
 */
using LispCore.CodeGen;
using LispCore.Lexing;
using LispCore.Syntax;

if (args.Length != 1)
{
    Console.Error.WriteLine("Usage: LispCompiler <source.lisp>");
    return 2;
}

try
{
    var forms = new LispParser().Parse(new LispLexer().Tokenize(File.ReadAllText(args[0])));
    Console.Write(new LispCGenerator().Generate(forms));
    return 0;
}
catch (Exception error) when (error is LispSyntaxException or IOException or UnauthorizedAccessException)
{
    // For a syntax error, the message already ends with the line and column.
    Console.Error.WriteLine($"{args[0]}: {error.Message}");
    return 1;
}
