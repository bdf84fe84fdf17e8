using System;
using System.IO;
using Engine;

// The game keeps its state in singletons and the engine's frame loop, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
    // The example's screen, for a new user.
    public static MachineScreen Fresh()
    {
        UserManager.Instance.User = new User { Credits = 10000 };
        return new MachineScreen();
    }

    // What the example prints for a line: the stand-ins' output, then the screen.
    public static string Play(MachineScreen screen, string line)
    {
        return Output(() => Console.Write(screen.Send(line)));
    }

    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        action();
        Console.SetOut(console);
        return output.ToString();
    }
}
