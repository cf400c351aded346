/// <summary>
/// Snapshoter tagged with a MusicID so AudioManager.ApplySnapShot can find it.
/// </summary>
public class MusicSnapshoter : Snapshoter
{
    public MusicID musicID;
}
