/*
 * Runs the built compiler end to end. Each call writes the source into a fresh temporary directory
 * and runs LispCompiler.dll under dotnet. It then builds the emitted C with cc, runs the binary
 * and returns its exit code, standard output and standard error.
 */
using System.Diagnostics;
using Xunit;

namespace LispCore.Tests;

/// <summary>
/// The compiler run as a user runs it: the built program on a source file, its C built with cc and run.
/// </summary>
public sealed class CompilerJobTests
{
    [Fact]
    public void CompiledProgramPrintsItsValues()
    {
        var result = CompileAndRun("""
            ; two variables set by one SETQ
            (setq x 6 Y 7)
            (print (* X y))
            (PRINT (if (< x y) (- y x) 0))
            (print (+ 1 (mod 17 5) (/ -20 3)))
            """);

        // Symbols are upper-cased, so x and Y are the same variables. 6*7 is 42, and 6<7 gives 7-6
        // = 1. The expected -3 is 1 + 2 + -6, so -20/3 comes out as -6.
        Assert.Equal((0, "42\n1\n-3\n"), (result.Exit, result.Output));
    }

    [Fact]
    public void DivisionByZeroStopsTheCompiledProgram()
    {
        var result = CompileAndRun("(print (/ 1 0))");

        Assert.NotEqual(0, result.Exit);
        // The failed division prints nothing on standard output and its message on standard error.
        Assert.Equal(("", "Lisp division error\n"), (result.Output, result.Error));
    }

    [Fact]
    public void WrongSourceIsRefusedWithItsPosition()
    {
        var result = CompileAndRun("(print 1)\n  (print (+ 1 2)");

        // This exit 1 comes from the compiler itself, since CompileAndRun returns the compiler's
        // result when it fails. Column 3 is the '(' after two spaces.
        Assert.Equal((1, ""), (result.Exit, result.Output));
        Assert.Contains("Missing ')' at line 2, column 3", result.Error);
    }

    private static (int Exit, string Output, string Error) CompileAndRun(string source)
    {
        var directory = Directory.CreateTempSubdirectory().FullName;
        var lisp = Path.Combine(directory, "program.lisp");
        var c = Path.Combine(directory, "program.c");
        var program = Path.Combine(directory, "program");
        File.WriteAllText(lisp, source);

        var compiled = Run("dotnet", Path.Combine(AppContext.BaseDirectory, "LispCompiler.dll"), lisp);
        if (compiled.Exit != 0) return compiled;
        File.WriteAllText(c, compiled.Output);
        // A cc failure fails the test here rather than being returned.
        Assert.Equal(0, Run("cc", "-o", program, c).Exit);
        return Run(program);
    }

    private static (int Exit, string Output, string Error) Run(string file, params string[] arguments)
    {
        var start = new ProcessStartInfo(file) { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (var argument in arguments) start.ArgumentList.Add(argument);
        using var process = Process.Start(start)!;
        // Standard output is read asynchronously while standard error is read to its end, so
        // neither pipe can fill and block the child.
        var output = process.StandardOutput.ReadToEndAsync();
        var error = process.StandardError.ReadToEnd();
        process.WaitForExit();
        return (process.ExitCode, output.Result, error);
    }
}
