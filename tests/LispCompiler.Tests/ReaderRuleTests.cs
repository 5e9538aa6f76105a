using LispCore.CodeGen;
using LispCore.Lexing;
using LispCore.Syntax;
using Xunit;

namespace LispCore.Tests;

/// <summary>
/// The rules the compiler rests on, through lexer, parser and generator as the program joins them.
/// </summary>
public sealed class ReaderRuleTests
{
    /// <summary>
    /// Each case gives the 1-based position of the error. A tab counts as one column, and an
    /// out-of-range integer is reported at its first character.
    /// </summary>
    [Theory]
    [InlineData("(print 1)\n  )", 2, 3)] // unexpected ')'
    [InlineData("(print\n (+ 1 2)", 1, 1)] // missing ')'
    [InlineData("(print 9223372036854775808)", 1, 8)] // integer out of range
    [InlineData("(print\n\t'x)", 2, 2)] // quote has no token kind
    [InlineData("(progn\n  (foo 1))", 2, 3)] // unsupported function
    [InlineData("(print 1 2)", 1, 1)] // wrong argument count
    [InlineData("(setq 1 2)", 1, 1)] // SETQ of a non-symbol
    public void MistakesAreReportedAtTheirPosition(string source, int line, int column)
    {
        // The generator is included because the last three cases are not raised by the lexer or
        // parser.
        var error = Assert.Throws<LispSyntaxException>(
            () => new LispCGenerator().Generate(new LispParser().Parse(new LispLexer().Tokenize(source))));

        Assert.Equal((line, column), (error.Line, error.Column));
    }

    [Fact]
    public void AtomsAreIntegersOrUpperCasedSymbols()
    {
        // Columns are the token starts. A lone "-" and "1+" stay symbols, while "+5" is an
        // integer.
        var forms = new LispParser().Parse(new LispLexer().Tokenize("-9223372036854775808 - 1+ +5 abc"));

        Assert.Equal(
            new LispForm[]
            {
                new LispInteger(long.MinValue, 1, 1), new LispSymbol("-", 1, 22), new LispSymbol("1+", 1, 24),
                new LispInteger(5, 1, 27), new LispSymbol("ABC", 1, 30)
            },
            forms);
    }
}
