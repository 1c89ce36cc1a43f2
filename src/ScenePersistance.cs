/// <summary>
/// Static flag, false by default, that outlives scene loads.
/// </summary>
public static class ScenePersistance {
    public static bool StartImmediately = false;
}
