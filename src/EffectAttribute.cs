/// <summary>
/// Plain data holder for an effect in four phases, grouped by field prefix: ready, firing, finish
/// and keep. Each phase has string fields for its IsPlay value, prefab and position, and three of
/// the four also carry an audio clip name. Float fields hold timings, speed and height. The class
/// has no methods, so all values are set and read by other code.
/// </summary>
public class EffectAttribute
{
    public string _readyIsPlay;

    public string _readyEffectPrefab;

    public float _readyEffectStart;

    public float _readyEffectEnd;

    public float _readyFiringTime;

    public string _readyEffectPosition;

    public string _readyAudioClip;

    public string _firingIsPlay;

    public string _firingEffectPrefab;

    public float _firingEffectStart;

    public float _firingEffectSpeed;

    public float _firingExpDelay;

    public float _firingHighPosY;

    public string _firingMovingType;

    public string _firingVelocityType;

    public string _firingEffectEquipType;

    public string _firingEffectPosition;

    public string _firingAudioClip;

    public string _finishIsPlay;

    public string _finishEffectPrefab;

    public float _finishDelayStart;

    public float _finishEffectEnd;

    public string _finishEffectPosition;

    public string _finishAudioClip;

    public string _keepIsPlay;

    public string _keepEffectPrefab;

    public float _keepEffectEnd;

    public string _keepEffectPosition;
}
