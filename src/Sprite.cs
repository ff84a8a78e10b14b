/*
 * A serializable clip description: a named frame range plus whether it stops or replays.
 */
using UnityEngine;

public enum ClipLoop
{
    Stop = 0,
    Replay = 1,
}

[System.Serializable]
public class SpriteClip
{
    public string m_clipName = string.Empty;
    public int m_startFrame = 1;
    public int m_endFrame = 2;
    public ClipLoop m_clipLoop;
}
