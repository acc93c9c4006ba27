/*
 * Holds the BGM and SE state in one singleton that survives scene loads. BGM clips come through an
 * AssetBundleGetter child object and are cached by name. SE clips load from Resources and are
 * cached as well. PlayBGM either starts a cached clip at once or starts a load whose callback
 * plays the clip only if that name is still the one requested. StopBGM can fade bgmCurrentVolume
 * down in a coroutine before it clears the state. Both volumes are stored through
 * PlayerPrefsHelper and clamped to 0–1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// BGMとSEの再生を管理するクラス.
/// BGMはアセットバンドル(audio/曲名)から、SEはResources(Sound/SE名)から読み込む.
/// 音量はPlayerPrefsに保存する.
/// </summary>
public class AudioManager : util.MonoSingleton<AudioManager>
{
    // 決定・キャンセル・戻る・選択のSE
    private const string SE_YES = "se_0001";
    private const string SE_NO = "se_0002";
    private const string SE_RETURN = "se_0005";
    private const string SE_SELECT = "se_0007";

    // SEを読み込むResourcesのフォルダ
    private const string SE_PATH = "Sound/";

    #region BGMの状態

    // 再生中のBGM名(名前なしで曲を渡されたときは空)
    private string bgmName = string.Empty;

    // 再生中のBGM
    private AudioClip bgmClip;

    // BGMの曲ごとの音量の倍率
    private float bgmRate = 1f;

    // 今の音量(フェード中は設定値より小さい)
    private float bgmCurrentVolume;

    // 再生中か
    private bool isPlayingBGM;

    // 読み込んだBGM
    private Dictionary<string, AudioClip> bgmClips = new Dictionary<string, AudioClip>();

    // BGMを読み込み中のAssetBundleGetter
    private AssetBundleGetter bgmGetter;

    // BGMのフェードアウト
    private IEnumerator fadeRoutine;

    #endregion

    #region SEの状態

    // 最後に鳴らしたSE名
    private string seName = string.Empty;

    // 最後に鳴らしたSEの音量
    private float seCurrentVolume;

    // 読み込んだSE
    private Dictionary<string, AudioClip> seClips = new Dictionary<string, AudioClip>();

    #endregion

    // -----------------------------------------------
    private void Awake()
    {
        // A second instance destroys only this component and leaves its GameObject; the first
        // instance is the one kept across scene loads.
        if( this != AudioManager.instance )
        {
            Destroy( this );
            return;
        }

        DontDestroyOnLoad( this.gameObject );
    }

    #region BGM

    /// <summary>
    /// BGMを再生する(インスペクタで渡された曲)
    /// </summary>
    public void PlayBGM( AudioClip clip )
    {
        // With the name cleared, a later PlayBGM(string) never takes this clip for the same song,
        // and DisposeWWW keeps no cache entry for it.
        bgmName = string.Empty;
        StartBGM( clip, 1f );
    }

    /// <summary>
    /// BGMを曲名で再生する。同じ曲が再生中なら続ける
    /// </summary>
    /// <param name="name">曲名(アセットバンドル audio/曲名)</param>
    /// <param name="rate">音量の倍率</param>
    public void PlayBGM( string name, float rate = 1f )
    {
        // The same song playing with no fade running is left alone. During a fade-out the call
        // goes on, so the song is started again at full volume.
        if( isPlayingBGM && bgmName == name && fadeRoutine == null )
        {
            return;
        }

        bgmName = name;

        if( bgmClips.ContainsKey( name ) )
        {
            StartBGM( bgmClips[ name ], rate );
            return;
        }

        // まだ読み込んでいない曲は止めてから読み込む
        StopFadeBGM();
        // Until the load finishes, nothing counts as playing.
        isPlayingBGM = false;
        bgmClip = null;

        // アセットバンドルに無い曲は鳴らさない
        if( AssetBundleDatabase.GetMstAssetBundle( "audio/" + name ) == null )
        {
            return;
        }

        // Only one load runs at a time; a pending load for another song is destroyed together with
        // its object.
        CancelLoadBGM();

        GameObject go = new GameObject( "AssetBundleGetter" );
        go.transform.SetParent( this.transform, false );
        bgmGetter = go.AddComponent<AssetBundleGetter>();
        bgmGetter.Setup( def.AssetBundleType.audio, name, ( asset ) => {
            // Cleared first, so a later CancelLoadBGM does not destroy this finished getter's
            // object.
            bgmGetter = null;

            AudioClip clip = asset as AudioClip;
            if( clip == null )
            {
                return;
            }
            // The clip is cached even if another song was asked for in the meantime, so it can
            // start at once next time.
            bgmClips[ name ] = clip;

            // 読み込み中に別の曲に変わっていたら鳴らさない
            if( bgmName == name )
            {
                StartBGM( clip, rate );
            }
        } );
    }

    /// <summary>
    /// BGMを止める
    /// </summary>
    /// <param name="fadeTime">フェードアウトする秒数(0ならすぐ止める)</param>
    public void StopBGM( float fadeTime )
    {
        StopFadeBGM();
        CancelLoadBGM();

        // With no fade time, or nothing playing, the state is cleared at once.
        if( fadeTime <= 0f || !isPlayingBGM )
        {
            EndBGM();
            return;
        }

        fadeRoutine = FadeOutBGM( fadeTime );
        StartCoroutine( fadeRoutine );
    }

    /// <summary>
    /// 読み込んだBGMを破棄する
    /// </summary>
    public void DisposeWWW()
    {
        CancelLoadBGM();

        // When no named song is playing, the whole cache is emptied.
        if( !isPlayingBGM || string.IsNullOrEmpty( bgmName ) )
        {
            bgmClips.Clear();
            return;
        }

        // 再生中の曲だけは残す
        AudioClip playing = bgmClip;
        bgmClips.Clear();
        // Puts the playing clip back under its name, so PlayBGM with that name still finds it
        // after the clear.
        bgmClips[ bgmName ] = playing;
    }

    /// <summary>
    /// BGMの音量を変える(保存する)
    /// </summary>
    public void ChangeBGMVolume( float volume )
    {
        PlayerPrefsHelper.VolumeBGM = Clamp01( volume );

        if( isPlayingBGM )
        {
            // Rescales at once, e.g. volume 0.8 with rate 0.5 gives 0.4. A running fade keeps
            // scaling from its own start volume and overwrites this on its next step.
            bgmCurrentVolume = GetBGMVolume() * bgmRate;
        }
    }

    /// <summary>
    /// BGMの音量
    /// </summary>
    public float GetBGMVolume()
    {
        return PlayerPrefsHelper.VolumeBGM;
    }

    private void StartBGM( AudioClip clip, float rate )
    {
        StopFadeBGM();

        bgmClip = clip;
        bgmRate = rate;
        bgmCurrentVolume = GetBGMVolume() * bgmRate;
        // A null clip leaves isPlayingBGM false.
        isPlayingBGM = ( clip != null );
    }

    private void EndBGM()
    {
        isPlayingBGM = false;
        bgmClip = null;
        bgmName = string.Empty;
        bgmCurrentVolume = 0f;
    }

    private IEnumerator FadeOutBGM( float fadeTime )
    {
        float startVolume = bgmCurrentVolume;
        float time = 0f;
        while( time < fadeTime )
        {
            time += Time.deltaTime;
            // Linear fade: with fadeTime 2 and a start of 0.6, after 0.5 s the volume is 0.6 × (1
            // − 0.25) = 0.45, and the clamp keeps the last step at 0 rather than below it.
            bgmCurrentVolume = startVolume * Clamp01( 1f - time / fadeTime );
            yield return null;
        }

        // Cleared before EndBGM, so a later StopFadeBGM does not try to stop a routine that has
        // already ended.
        fadeRoutine = null;
        EndBGM();
    }

    private void StopFadeBGM()
    {
        if( fadeRoutine != null )
        {
            StopCoroutine( fadeRoutine );
            fadeRoutine = null;
        }
    }

    private void CancelLoadBGM()
    {
        if( bgmGetter != null )
        {
            Destroy( bgmGetter.gameObject );
            bgmGetter = null;
        }
    }

    #endregion

    #region SE

    /// <summary>決定音</summary>
    public void PlayYes()
    {
        PlaySE( SE_YES );
    }

    /// <summary>キャンセル音</summary>
    public void PlayNo()
    {
        PlaySE( SE_NO );
    }

    /// <summary>戻る音</summary>
    public void PlayReturn()
    {
        PlaySE( SE_RETURN );
    }

    /// <summary>選択音</summary>
    public void PlaySelect()
    {
        PlaySE( SE_SELECT );
    }

    /// <summary>
    /// SEを鳴らす
    /// </summary>
    /// <param name="name">SE名</param>
    /// <param name="delay">鳴らすまでの秒数</param>
    public void PlaySE( string name, float delay = 0f )
    {
        if( delay > 0f )
        {
            // A delayed SE comes back through PlaySE after the wait, so the clip lookup and the
            // volume are taken when it sounds.
            StartCoroutine( DelaySE( name, delay ) );
            return;
        }

        AudioClip clip;
        // A failed Resources load is cached as null too, so a missing SE is not loaded again on
        // later calls.
        if( !seClips.TryGetValue( name, out clip ) )
        {
            clip = Resources.Load<AudioClip>( SE_PATH + name );
            seClips[ name ] = clip;
        }

        if( clip == null )
        {
            return;
        }

        seName = name;
        seCurrentVolume = GetSEVolume();
    }

    /// <summary>
    /// SEの音量を変える(保存する)
    /// </summary>
    public void ChangeSEVolume( float volume )
    {
        PlayerPrefsHelper.VolumeSE = Clamp01( volume );
    }

    /// <summary>
    /// SEの音量
    /// </summary>
    public float GetSEVolume()
    {
        return PlayerPrefsHelper.VolumeSE;
    }

    private IEnumerator DelaySE( string name, float delay )
    {
        yield return new WaitForSeconds( delay );
        PlaySE( name );
    }

    #endregion

    private static float Clamp01( float value )
    {
        // E.g. 1.3 becomes 1 and −0.2 becomes 0; values from 0 to 1 pass through unchanged.
        if( value < 0f ) return 0f;
        if( value > 1f ) return 1f;
        return value;
    }
}
