/// <summary>
/// Shared names that ModelManager imports with "using static"; it uses none of them yet.
/// </summary>
public static class Variables
{
}
