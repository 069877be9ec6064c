// The engine's state is global (one frame loop, one set of objects): tests that run the game share one
// collection and never run in parallel.
using Xunit;

namespace Game.Tests
{
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }
}
