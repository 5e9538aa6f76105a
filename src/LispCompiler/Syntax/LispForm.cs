namespace LispCore.Syntax;

/// <summary>
/// A Lisp Core form with the line and column where it starts in the source.
/// </summary>
public abstract record LispForm(int Line, int Column);

/// <summary>
/// Value covers the whole signed 64-bit range, long.MinValue included.
/// </summary>
public sealed record LispInteger(long Value, int Line, int Column) : LispForm(Line, Column);

public sealed record LispSymbol(string Name, int Line, int Column) : LispForm(Line, Column);

/// <summary>
/// A list's Line and Column are those of its opening parenthesis.
/// </summary>
public sealed record LispList(IReadOnlyList<LispForm> Items, int Line, int Column) : LispForm(Line, Column);
