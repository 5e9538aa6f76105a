using LispCore.Syntax;

namespace LispCore.Lexing;

public enum LispTokenKind
{
    OpenParenthesis,
    CloseParenthesis,
    Atom,
    End
}
