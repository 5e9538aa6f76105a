namespace LispCore.Syntax;

/// <summary>
/// A mistake in the source, reported at its line and column; the message names both.
/// </summary>
public sealed class LispSyntaxException(string message, int line, int column)
    : Exception($"{message} at line {line}, column {column}")
{
    /// <summary>
    /// Callers can check the position without parsing the message.
    /// </summary>
    public int Line { get; } = line;

    public int Column { get; } = column;
}
