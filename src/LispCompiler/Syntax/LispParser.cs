/*
 * Turns the lexer's tokens into top-level forms by recursive descent. Parse loops until the End
 * token, and the local ParseForm shares its position counter. Each ParseForm call consumes a
 * single atom, or a whole list up to and including its ')'.
 */
using System.Globalization;
using LispCore.Lexing;

namespace LispCore.Syntax;

/// <summary>
/// Builds the Lisp Core forms from the lexer's tokens: a list for each parenthesis pair,
/// a 64-bit integer for an optionally signed run of digits, and an upper-cased symbol otherwise.
/// </summary>
public sealed class LispParser
{
    public IReadOnlyList<LispForm> Parse(IReadOnlyList<LispToken> tokens)
    {
        ArgumentNullException.ThrowIfNull(tokens);

        var position = 0;
        var forms = new List<LispForm>();
        while (tokens[position].Kind != LispTokenKind.End) forms.Add(ParseForm());
        return forms;

        LispForm ParseForm()
        {
            var token = tokens[position++];
            if (token.Kind == LispTokenKind.Atom) return ParseAtom(token);
            if (token.Kind == LispTokenKind.CloseParenthesis)
                throw new LispSyntaxException("Unexpected ')'", token.Line, token.Column);

            var items = new List<LispForm>();
            while (tokens[position].Kind != LispTokenKind.CloseParenthesis)
            {
                if (tokens[position].Kind == LispTokenKind.End)
                    throw new LispSyntaxException("Missing ')'", token.Line, token.Column);
                items.Add(ParseForm());
            }

            // Steps past the ')' so the caller resumes after this list.
            position++;
            return new LispList(items, token.Line, token.Column);
        }
    }

    private static LispForm ParseAtom(LispToken token)
    {
        // The sign is stripped only for the digit check, so "-" leaves no digits and "1+" has a
        // non-digit, and both become symbols.
        var digits = token.Text[0] is '+' or '-' ? token.Text[1..] : token.Text;
        if (digits.Length == 0 || !digits.All(char.IsAsciiDigit))
            return new LispSymbol(token.Text.ToUpperInvariant(), token.Line, token.Column);

        // Parsing the full signed text lets -9223372036854775808 fit in a long. A too-large value
        // such as 9223372036854775808 is an error, not a symbol.
        return long.TryParse(token.Text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out var value)
            ? new LispInteger(value, token.Line, token.Column)
            : throw new LispSyntaxException($"Integer '{token.Text}' is out of range", token.Line, token.Column);
    }
}
