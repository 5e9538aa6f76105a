using LispCore.Syntax;

namespace LispCore.Lexing;

public enum LispTokenKind
{
    OpenParenthesis,
    CloseParenthesis,
    Atom,
    End
}

public sealed record LispToken(LispTokenKind Kind, string Text, int Line, int Column);

/// <summary>
/// Splits Lisp Core source into parentheses and atoms.  Whitespace separates tokens and
/// ';' starts a comment that runs to the end of the line; lines and columns count from 1.
/// </summary>
public sealed class LispLexer
{
    // Quoting and strings have no token kind in this Core.
    private const string Refused = "'`,\"";

    public IReadOnlyList<LispToken> Tokenize(string source)
    {
        ArgumentNullException.ThrowIfNull(source);

        var tokens = new List<LispToken>();
        var (line, lineStart) = (1, 0);
        for (var i = 0; i < source.Length; i++)
        {
            var character = source[i];
            var column = i - lineStart + 1;
            // The newline case comes first so that the next character's column restarts at 1. A
            // ';' comment skips up to the '\n' but not past it, so that newline still counts as a
            // line.
            if (character == '\n') (line, lineStart) = (line + 1, i + 1);
            else if (character == ';')
                while (i + 1 < source.Length && source[i + 1] != '\n') i++;
            else if (character is '(' or ')')
                tokens.Add(new(
                    character == '(' ? LispTokenKind.OpenParenthesis : LispTokenKind.CloseParenthesis,
                    character.ToString(), line, column));
            else if (Refused.Contains(character))
                throw new LispSyntaxException($"Unsupported character '{character}'", line, column);
            else if (!char.IsWhiteSpace(character))
            {
                // An atom keeps the column of its first character. Because refused characters are
                // delimiters, "x'" gives atom X and then an error at the quote's own column.
                var start = i;
                while (i + 1 < source.Length && !IsDelimiter(source[i + 1])) i++;
                tokens.Add(new(LispTokenKind.Atom, source[start..(i + 1)], line, column));
            }
        }

        // End is always the last token, even for empty source, so the parser can read
        // tokens[position] without a bounds check.
        tokens.Add(new(LispTokenKind.End, string.Empty, line, source.Length - lineStart + 1));
        return tokens;
    }

    private static bool IsDelimiter(char character) =>
        char.IsWhiteSpace(character) || character is '(' or ')' or ';' || Refused.Contains(character);
}
