/*
 * Plays short sound effects by name. PlaySound(string) checks the game's sound setting, loads the
 * clip through GetSound, which caches every Resources lookup by path, and passes it to
 * PlaySound(AudioClip). That method keeps one AudioSource per clip name on this object in
 * PlayAudioList, and a repeated name restarts its existing source instead of adding another.
 * StopSound and PauseSound walk the same list and skip the entry keyed "BGM". PauseSound saves the
 * playback time on pause and seeks back to it on resume. AudioSourceSetting is a standalone helper
 * that configures and starts any source it is given.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : Singleton<AudioManager>
{
    /// <summary>
    /// One entry of PlayAudioList: the clip name it is keyed by, the source added for that clip,
    /// and the time saved by PauseSound, where 0 means there is nothing to resume.
    /// </summary>
    public class SoundInfo
    {
        public string SoundName;
        public AudioSource audio;
        public float PauseTime;
    }

    /// <summary>
    /// 再生済みクリップ
    /// { 再生中の音  }
    /// </summary>
    Dictionary<string,SoundInfo> PlayAudioList = new Dictionary<string,SoundInfo>();
    /// <summary>
    /// リソースから読み込んだクリップ
    /// </summary>
    Dictionary<string,AudioClip> AudioResourceLinkList = new Dictionary<string, AudioClip>();

    /// <summary>
    /// 効果音名
    /// </summary>
    public const string SND_CLICK       = "menu";
    /// <summary>
    /// PlaySound prefixes each name with "Sound/" and GetSound then adds "Audio/", so SND_PUTSTONE
    /// loads the resource at Audio/Sound/putstone.
    /// </summary>
    public const string SND_GETSTONE    = "getstone";
    public const string SND_PROMOTION   = "promotion";
    public const string SND_PUTSTONE    = "putstone";
    public const string SND_REPEAT3    = "repeat3";
    public const string SND_WIN    = "sound_win";
    public const string SND_LOSE    = "sound_lose";

    /// <summary>
    /// Empty; IntroScene calls it once loading finishes, and both dictionaries are already built by
    /// their field initialisers.
    /// </summary>
    public override void Init()
    {

    }

    void Start()
    {
    }


    /// <summary>
    /// 再生のインターフェイス
    /// </summary>
    /// <param name="Name"></param>
    public void PlaySound( string Name )
    {
        // Sound plays only when the stored setting equals TYPE_ON; any other value drops the
        // request without a sound.
        if( GameDataManager.Instance.gameSound == (int)Enums.StateTypes.TYPE_ON )
        {
            AudioClip clip = GetSound( "Sound/" + Name );
            // GetSound caches a null result as well, so a missing resource is looked up only once
            // and every later call ends here without sound.
            if( clip != null )
            {
                PlaySound( clip, 1.0f );
            }
        }
    }
    
    
    /// <summary>
    /// サウンド - 再生
    /// </summary>
    /// <param name="NewAuidoClip"></param>
    /// <param name="Volume"></param>
    public void PlaySound( AudioClip NewAuidoClip, float Volume = 1.0f )
    {
        // Sources are keyed by clip name, so a second request for the same clip stops and restarts
        // that one source from the beginning instead of overlapping. The Volume argument only
        // takes effect when the source is first created.
        if( PlayAudioList.ContainsKey( NewAuidoClip.name ) )
        {
            PlayAudioList[NewAuidoClip.name].audio.Stop();
            PlayAudioList[NewAuidoClip.name].audio.Play();
        }        
        else
        {
            AudioSource NewAudioSource = gameObject.AddComponent<AudioSource>();

            NewAudioSource.clip = NewAuidoClip;
            NewAudioSource.priority = 255;
            // Volume is scaled by NGUI's global sound volume; for example, 1.0 with soundVolume
            // 0.5 plays at 0.5.
            NewAudioSource.volume = Volume * NGUITools.soundVolume;
            NewAudioSource.Play();

            // 再生リストに追加する
            SoundInfo info = new SoundInfo();
            info.audio = NewAudioSource;
            info.SoundName = NewAuidoClip.name;
            PlayAudioList.Add( NewAuidoClip.name, info );
        }
     }


    /// <summary>
    /// 全体のサウンド - 終了
    /// </summary>
    public void StopSound()
    {
        foreach (string key in PlayAudioList.Keys)
        {
            // The entry keyed "BGM" is left playing.
            if ( key != "BGM" )
            {
                PlayAudioList[key].audio.Stop();
            }
        }
    }


    /// <summary>
    /// 全体のサウンド - 一時停止
    /// </summary>
    /// <param name="bPause"></param>
    public void PauseSound(bool bPause)
    {
        foreach (string key in PlayAudioList.Keys)
        {
            if (key != "BGM")
            {
                if (bPause)
                {
                    //一時停止
                    if (PlayAudioList[key].audio.isPlaying)
                    {
                        PlayAudioList[key].audio.Pause();
                        // Saves the position so the resume branch can seek back to it.
                        PlayAudioList[key].PauseTime = PlayAudioList[key].audio.time;
                    }
                }
                else
                {
                    //一時停止から再開
                    if (PlayAudioList[key].PauseTime != 0)
                    {
                        // Reached only when a non-zero time was saved. Playback restarts, then
                        // seeks to that time, and resetting PauseTime to 0 keeps a second resume
                        // from acting again.
                        PlayAudioList[key].audio.Play();
                        PlayAudioList[key].audio.time = PlayAudioList[key].PauseTime;
                        PlayAudioList[key].PauseTime = 0;
                    }
                }
            }
        }
    }


    /// <summary>
    /// 再生する音の検索
    /// </summary>
    /// <param name="soundName"></param>
    /// <returns></returns>
    public AudioClip GetSound( string soundName )
    {
        if( !AudioResourceLinkList.ContainsKey( soundName ) )
        {
            // The `as` cast yields null when the asset is missing or is not an AudioClip.
            AudioClip ac = Resources.Load( "Audio/" + soundName ) as AudioClip;
            AudioResourceLinkList.Add( soundName, ac );
        }

        return AudioResourceLinkList[soundName];
    }


    /// <summary>
    /// オーディオの基本設定
    /// </summary>
    /// <param name="NewAudioSource">The new audio source.</param>
    /// <param name="AC">A.</param>
    /// <param name="Volume">Volume.</param>
    public static void AudioSourceSetting( AudioSource NewAudioSource, AudioClip AC, float Volume )
	{
        // Custom rolloff with maxDistance 40 makes the source use its own falloff curve. The
        // source starts playing as soon as it is set up.
        NewAudioSource.rolloffMode = AudioRolloffMode.Custom;		
		NewAudioSource.clip = AC;
        NewAudioSource.priority = 255;
		NewAudioSource.volume = Volume;
		NewAudioSource.pitch = 1f;
		NewAudioSource.maxDistance = 40;                
		NewAudioSource.Play();
    }
}
