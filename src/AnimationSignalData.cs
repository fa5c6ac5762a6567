/*
 * Holds one serializable animation signal: clip name, comma-separated frames, parameter and type.
 * CopyTo copies all four fields into another instance and does nothing when the target is of
 * another type.
 */
using UnityEngine;

[System.Serializable]
public class AnimationSignalData : ICopyTo
{
	/* Animation Name */
	public string aniName;
	
	/* signal Frames */
	public string signalFrames;
	
	/* parameter */
	public string signalParam;
	
	/* type */
	public SignalType signalType;

    public void CopyTo(ref object skillData)
    {
        AnimationSignalData obj = skillData as AnimationSignalData;
        if (obj != null)
        {
            CopyTo(ref obj);
        }
    }
    private void CopyTo(ref AnimationSignalData data)
    {
        data.aniName = aniName;
        data.signalFrames = signalFrames;
        data.signalParam = signalParam;
        data.signalType = signalType;
    }
}
