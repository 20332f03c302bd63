using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts afresh on the engine stand-in: an empty scene at time 0, no saved prefs.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        Driver.Reset();
    }
}
