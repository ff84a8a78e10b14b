/*
 * Plays frame animations from a sprite sheet by moving the main texture offset of one material on
 * this object's renderer. At Start the sheet is split into a uvX by uvY grid, the material whose
 * name contains m_materialName is picked, and the first clip plays if m_playOnAwake is set. Play
 * checks the clip's frame range, stops any running coroutine and shows the start frame. OnUpdate
 * then shows one frame every 1/fps seconds, starting a new copy of itself until the clip ends.
 * Play and OnUpdate share m_index as the next frame to show.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class AnimationSpriteSheet:MonoBehaviour{
    //你需要处理的图片的UV坐标系数
    public string m_materialName = "lian";
    public int uvX = 4;
    public int uvY = 2;
    //帧率,也就是每秒钟播放几帧
    public float fps = 24;
    public bool m_playOnAwake = true;
    [HideInInspector] public SpriteClip m_currentClip;
    public List<SpriteClip> m_clips= new List<SpriteClip>();
    private int m_index;
    private Material materialEye;

    private List<Rect> m_rects = new List<Rect>();

    void Start () {
	    m_rects = GetRects(uvX, uvY);
	    Material[] materials = gameObject.GetComponent<Renderer>().materials;
	    for (var i = 0; i < materials.Length; i++)
	    {
		    var material = materials[i];
		    // The match is a substring test and the loop does not break, so if several materials
		    // match, the last one is used.
		    if (material.name.IndexOf(m_materialName) != -1)
		    {
			    materialEye = material;
		    }
	    }
	    if (m_playOnAwake && m_clips.Count > 0)
	    {
		    Play(m_clips[0]);
	    }
    }
    void SetOffset(int index)
    {
	    // Only the cell's x and y become the offset; the cell's width and height are not applied
	    // to the material.
	    materialEye.mainTextureOffset = new Vector2(m_rects[index].x, m_rects[index].y);
    }
    /// <summary>
    /// Frames are numbered column by column, top row first: index = i * vcount + j. With 4 by 2
    /// cells x is 0.25 and y is 0.5, so frame 0 is (0, 0.5), frame 1 is (0, 0) and frame 2 is
    /// (0.25, 0.5).
    /// </summary>
    List<Rect> GetRects(int ucount, int vcount)
    {
	    List<Rect> rects = new List<Rect>();
	    float x = 1.0f / ucount;
	    float y = 1.0f / vcount;
	    for (int i = 0; i < ucount; i++)
	    {
		    for (int j = 0; j < vcount; j++)
		    {
			    Rect rect = new Rect(i * x, 1 - y - j * y, x, y);
			    rects.Add(rect);
		    }
	    }
	    return rects;
    }
   /// <summary>
   /// Each run waits 1/fps seconds (about 0.042 s at 24), shows one frame and then starts a fresh
   /// coroutine instead of looping.
   /// </summary>
   IEnumerator OnUpdate(){
	   yield return new WaitForSeconds(1 / fps);
	   SetOffset(m_index);
	   m_index++;
	   // The end frame has already been shown above. Unless the loop mode is Replay, no new
	   // coroutine is started, so playback stops here.
	   if (m_index > m_currentClip.m_endFrame)
	   {
		   if (m_currentClip.m_clipLoop == ClipLoop.Stop)
		   {
			   // In Stop mode the index is set back to the end frame.
			   m_index = m_currentClip.m_endFrame;
		   }

		   if (m_currentClip.m_clipLoop == ClipLoop.Replay)
		   {
			   m_index = m_currentClip.m_startFrame;
			   StartCoroutine(OnUpdate());
		   }
	   }
	   else
	   {
		   StartCoroutine(OnUpdate());
	   }
    }
   /// <summary>
   /// Uses the first clip with the given name; an unknown name does nothing.
   /// </summary>
   public void Play(string name)
   {
	   SpriteClip spriteClip = null;
	   for (var i = 0; i < m_clips.Count; i++)
	   {
		   if (m_clips[i].m_clipName == name)
		   {
			   spriteClip = m_clips[i];
			   break;
		   }
	   }

	   if (spriteClip != null)
	   {
		   Play(spriteClip);
	   }
   }

   public void Play(SpriteClip clip)
   {
	   // Both frames must lie in 0 to m_rects.Count - 1, which is 0 to 7 for a 4 by 2 grid.
	   if (clip.m_startFrame < 0 || clip.m_startFrame > m_rects.Count - 1 || clip.m_endFrame < 0
	       || clip.m_endFrame > m_rects.Count - 1)
	   {
		   Debug.Log("clip 信息有误:" + clip.m_clipName);
		   return;
	   }
	   // This keeps only one OnUpdate chain running, so switching clips cannot double the playback
	   // speed.
	   StopAllCoroutines();
	   m_currentClip = clip;
	   m_index = m_currentClip.m_startFrame;
	   SetOffset(m_index);
	   // The start frame is shown now, so the first wait ends on the next one.
	   if (m_index < m_currentClip.m_endFrame) m_index++;
	   StartCoroutine(OnUpdate());
   }

   /// <summary>
   /// Checks only the current clip's name, so this stays true after a non-looping clip has stopped
   /// on its last frame.
   /// </summary>
   public bool IsPlaying(string clipName)
   {
	   bool isPlaying = false;
	   if (m_currentClip != null && m_currentClip.m_clipName==clipName)
	   {
		   isPlaying = true;
	   }

	   return isPlaying;
   }
}
