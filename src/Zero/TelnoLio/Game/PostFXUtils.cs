/*
 * Drives one full-screen effect at a time on a camera through a single lazily created component.
 * The static setters store parameters on Instance, enable it, and call SetPostFXType, which checks
 * shader support, rebuilds the material only when the type changes, then pushes parameters.
 * OnRenderImage blits each frame according to _postType. A separate RFX4_DistortionAndBloom
 * component is managed through _dab alongside these effects, and DestroyInstance clears all static
 * state so a later access starts over.
 */
using UnityEngine;

namespace Zero.TelnoLio.Game
{
  public class PostFXUtils : MonoBehaviour
  {
    public enum POST_FX_TYPE
    {
       PFT_OFF    = 0
      ,PFT_GRAY
      ,PFT_RADIAL_BLUR
      ,PFT_BLOOM
      ,PFT_TWIST
    }
    /// <summary>
    /// Camera that Instance, the depth helpers and the RFX4 helper attach to; when null they fall
    /// back to Camera.main or the instance's own object.
    /// </summary>
    static Camera       _curCamera = null ;
    static PostFXUtils  _instance  = null ;
    static RFX4_DistortionAndBloom _dab = null;
    /// <summary>
    /// OnRenderImage switches on this; SetPostFXType changes it only when the requested type passes
    /// CheckSupport.
    /// </summary>
    POST_FX_TYPE        _postType = POST_FX_TYPE.PFT_OFF ;
    /// <summary>
    /// Cached SystemInfo.supportsImageEffects; when false Init loads no shaders and CheckSupport
    /// rejects every type, PFT_OFF included.
    /// </summary>
    bool                _isBaseSupport = false ;
    /// <summary>
    /// Used only for the bloom downsample targets.
    /// </summary>
    RenderTextureFormat _rtFormat = RenderTextureFormat.Default ;
    Shader              _grayShader   = null ;
    Shader              _blurShader   = null ;
    Shader              _bloomShader  = null ;
    Shader              _twistShader  = null ;
    // gray fx
    float               _gray_amount = 1 ;
    float               _gray_graytimes = 1 ;
    // radial blur
    Vector3             _blur_pos = Vector3.zero ;
    float               _blur_amount = 1.0f ;
    // bloom
    float               _bloom_intensity = 0.5f ;
    Color               _bloom_colorMix = Color.white ;
    float               _bloom_colorMixBlend = 0.25f ;
    float               _bloom_agonyTint = 0.0f ;
    int                 _bloom_downScale = 4 ;
    float               _bloom_amount = 1.0f ;
    int                 _bloom_blurPass = 1 ;
    // twist
    float               _twist_angle = 1.0f ;
    float               _twist_time_scale = 5 ;
    float               _twist_time_offset = 0 ;
    Vector4             _twist_centerRadius = Vector4.zero ;
    /// <summary>
    /// One material for the current effect; InitMaterial replaces it on each type change.
    /// </summary>
    Material            _material = null ;

    /// <summary>
    /// Redirects the depth and RFX4 helpers at once, but an instance Instance already created stays
    /// on its old camera.
    /// </summary>
    public static void SetCamera( Camera cam )
    {
       _curCamera = cam ;
    }
    /// <summary>
    /// pfu must not be null; Init must run before the setters because it loads the shaders
    /// CheckSupport tests.
    /// </summary>
    public static void SetInstance( PostFXUtils pfu )
    {
      _instance = pfu;
      _instance.Init();
    }
    /// <summary>
    /// Clearing the statics lets the next Instance access build a fresh component on Camera.main.
    /// </summary>
    public static void DestroyInstance()
    {
      _curCamera = null ;
      if( _dab != null )
      {
        Object.DestroyImmediate( _dab, true );
        _dab = null ;
      }
      if ( _instance != null )
      {
        Object.DestroyImmediate( _instance, true );
        _instance = null ;
      }
    }
    /// <summary>
    /// Finds or adds the component on _curCamera, falling back to Camera.main; yields null when no
    /// camera exists. SetOffState and SetGrayState test for that null, the other setters use the
    /// result directly.
    /// </summary>
    public static PostFXUtils Instance
    {
      get
      {
        if ( _instance == null )
        {
          if ( _curCamera == null ) _curCamera = Camera.main ;
          if ( _curCamera != null )
          {
            _instance = _curCamera.gameObject.GetComponent<PostFXUtils>() ;
            if ( _instance == null )
            {
              _instance = _curCamera.gameObject.AddComponent<PostFXUtils>() ;
            }
            // Runs on both paths, so a component found already attached also gets its shaders
            // loaded.
            _instance.Init();
          }
        }
        return _instance ;
      }
    }

    /// <summary>
    /// Resolves _curCamera without creating an instance: Camera.main when none exists, otherwise
    /// the Camera on the instance's own object.
    /// </summary>
    static void UpdateInnerCurCamera()
    {
      if ( _curCamera == null )
      {
        if ( _instance == null )
        {
          _curCamera = Camera.main ;
        }
        else
        {
          _curCamera = _instance.gameObject.GetComponent<Camera>() ;
        }
      }
    }

    public static bool GetDepthTextureState()
    {
      UpdateInnerCurCamera() ;
      if ( _curCamera != null )
      {
        // Only the exact Depth mode counts; Depth combined with other flags reports false.
        return ( _curCamera.depthTextureMode == DepthTextureMode.Depth ) ;
      }
      return false ;
    }

    public static void SetDepthTextureState( bool genDepth )
    {
      UpdateInnerCurCamera() ;
      if ( _curCamera != null )
      {
        // Overwrites the whole mode, clearing any other depth flags on the camera.
        _curCamera.depthTextureMode = genDepth ? DepthTextureMode.Depth : DepthTextureMode.None ;
      }
    }

    public static void SetOffState()
    {
      if ( Instance != null )
      {
        // Disabling stops OnRenderImage; when image effects are supported, switching to PFT_OFF
        // also destroys the current material.
        Instance.enabled = false ;
        Instance.SetPostFXType( POST_FX_TYPE.PFT_OFF );
      }
    }

    public static void SetGrayState( float amount, float grayTimes = 1 )
    {
      if ( Instance != null )
      {
        Instance.enabled = true ;
        // Parameters are stored before SetPostFXType so UpdateMaterial pushes them even when the
        // type is unchanged.
        Instance._gray_amount = amount ;
        Instance._gray_graytimes = grayTimes ;
        Instance.SetPostFXType( POST_FX_TYPE.PFT_GRAY );
      }
    }

    public static void SetRadialBlurState(  Vector3 pos, float amount )
    {
      Instance.enabled = true ;
      Instance._blur_pos    = pos ;
      Instance._blur_amount = amount ;
      Instance.SetPostFXType( POST_FX_TYPE.PFT_RADIAL_BLUR );
    }

    public static void SetBloomState( float intensity, float colorMixBlend = 0.25f, float agonyTint = 0, int downScale = 4, float amount = 1.0f, int blurPass = 1 )
    {
      Instance.enabled = true ;
      Instance._bloom_intensity = intensity ;
      // Always reset to white; no parameter sets it.
      Instance._bloom_colorMix  = Color.white ;
      Instance._bloom_colorMixBlend = colorMixBlend ;
      Instance._bloom_agonyTint     = agonyTint ;
      Instance._bloom_downScale     = downScale ;
      Instance._bloom_amount        = amount ;
      Instance._bloom_blurPass      = blurPass ;
      Instance.SetPostFXType( POST_FX_TYPE.PFT_BLOOM );
    }

    public static void SetTwistState( Vector4 centerRadius, float angle = 1.0f, float timeOffset = 0.0f, float timeScale = 5.0f )
    {
      Instance.enabled = true ;
      Instance._twist_centerRadius = centerRadius ;
      Instance._twist_angle = angle ;
      Instance._twist_time_scale  = timeScale ;
      // Stored as absolute time since level load: timeOffset 0 called 12.5 s into the level stores
      // 12.5.
      Instance._twist_time_offset = timeOffset + Time.timeSinceLevelLoad ;
      Instance.SetPostFXType( POST_FX_TYPE.PFT_TWIST );
    }
    /// <summary>
    /// Reuses the existing component or finds or adds one on the current camera; the parameters are
    /// applied on every call, including a plain re-enable. Nothing happens when no camera is found.
    /// </summary>
    public static void EnableRFX4_DAB( float renderTextureResolutoinFactor = 0.25f, float threshold = 2.0f, float softKnee = 0.0f, float radius = 7, float intensity = 1.0f, bool highQuality = false, bool antiFlicker = false )
    {
      if ( _dab != null )
      {
        _dab.enabled = true ;
      }
      else
      {
        UpdateInnerCurCamera();
        if ( _curCamera != null )
        {
          _dab = _curCamera.gameObject.GetComponent<RFX4_DistortionAndBloom>() ;
          if ( _dab == null )
          {
            _dab = _curCamera.gameObject.AddComponent<RFX4_DistortionAndBloom>() ;
          }
          // Called only when the component is first obtained, not when it is re-enabled.
          _dab.SetForCameraCopyCam( _curCamera );
        }
      }
      if ( _dab != null )
      {
        _dab.RenderTextureResolutoinFactor = renderTextureResolutoinFactor ;
        _dab.Threshold = threshold ;
        _dab.SoftKnee = softKnee ;
        _dab.Radius = radius ;
        _dab.Intensity = intensity ;
        _dab.HighQuality = highQuality ;
        _dab.AntiFlicker = antiFlicker ;
      }
    }
    public static void DisableRFX4_DAB()
    {
      if ( _dab != null )
      {
        _dab.enabled = false ;
      }
    }
    /// <summary>
    /// Shader lookups may return null, which CheckSupport treats as unsupported.
    /// </summary>
    void Init()
    {
      _isBaseSupport = SystemInfo.supportsImageEffects ;
      if ( _isBaseSupport )
      {
        _rtFormat = SystemInfo.SupportsRenderTextureFormat( RenderTextureFormat.RGB565 ) ? RenderTextureFormat.RGB565 : RenderTextureFormat.Default ;
        _grayShader  = ShaderManager.Instance.FindShader( "X7/Post/PostGray" );
        _blurShader  = ShaderManager.Instance.FindShader( "X7/Post/RadialBlur" );
        _bloomShader = ShaderManager.Instance.FindShader( "X7/Post/MobileBloom" );
        _twistShader = ShaderManager.Instance.FindShader( "X7/Post/Twist" );
      }
    }
    /// <summary>
    /// PFT_OFF needs only base image-effect support; every other type needs its shader loaded and
    /// isSupported.
    /// </summary>
    bool CheckSupport( POST_FX_TYPE type )
    {
      if ( _isBaseSupport )
      {
        switch ( type )
        {
          case POST_FX_TYPE.PFT_OFF :
            return true ;
          case POST_FX_TYPE.PFT_GRAY :
            if ( _grayShader != null ) return _grayShader.isSupported ;
            break ;
          case POST_FX_TYPE.PFT_RADIAL_BLUR :
            if ( _blurShader != null ) return _blurShader.isSupported ;
            break ;
          case POST_FX_TYPE.PFT_BLOOM :
            if ( _bloomShader != null ) return _bloomShader.isSupported ;
            break ;
          case POST_FX_TYPE.PFT_TWIST :
            if ( _twistShader != null ) return _twistShader.isSupported ;
            break ;
        }
      }

      return false ;
    }
    /// <summary>
    /// Unsupported requests are ignored entirely, leaving the previous effect and material in
    /// place.
    /// </summary>
    void SetPostFXType( POST_FX_TYPE type )
    {
      if ( CheckSupport( type ) )
      {
        if ( _postType != type )
        {
          _postType = type ;
          InitMaterial();
        }
        UpdateMaterial();
      }
    }
    void InitMaterial()
    {
      DestroyMaterial();
      switch ( _postType )
      {
        case POST_FX_TYPE.PFT_OFF :
          break ;
        case POST_FX_TYPE.PFT_GRAY :
          _material = new Material( _grayShader );
          break ;
        case POST_FX_TYPE.PFT_RADIAL_BLUR :
          _material = new Material( _blurShader );
          break ;
        case POST_FX_TYPE.PFT_BLOOM :
          _material = new Material( _bloomShader );
          break ;
        case POST_FX_TYPE.PFT_TWIST :
          _material = new Material( _twistShader );
          break ;
      }
    }
    /// <summary>
    /// Bloom sets nothing here; OnRenderImage writes its parameters every frame, including the
    /// decaying agony tint.
    /// </summary>
    void UpdateMaterial()
    {
      switch ( _postType )
      {
        case POST_FX_TYPE.PFT_OFF :
          break ;

        case POST_FX_TYPE.PFT_GRAY :
          _material.SetFloat( "_Amount", _gray_amount );
          _material.SetFloat( "_GrayTimes", _gray_graytimes );
          break ;

        case POST_FX_TYPE.PFT_RADIAL_BLUR :
          _material.SetVector( "_CenterPos", _blur_pos );
          _material.SetFloat( "_Amount", _blur_amount );
          break ;

        case POST_FX_TYPE.PFT_BLOOM :
          break ;

        case POST_FX_TYPE.PFT_TWIST :
          _material.SetFloat( "_Angle", _twist_angle );
          _material.SetFloat( "_TimeScale", _twist_time_scale );
          _material.SetFloat( "_TimeOffset", _twist_time_offset );
          _material.SetVector( "_CenterRadius", _twist_centerRadius );
          break ;
      }
    }
    void DestroyMaterial()
    {
      if ( _material != null )
      {
        Object.DestroyImmediate( _material );
        _material = null ;
      }
    }

    /// <summary>
    /// Unity calls this after the camera renders while the component is enabled. Gray, radial blur
    /// and twist first downsample to a fixed 512x256 bilinear target, then draw that to destination
    /// through the material.
    /// </summary>
    void OnRenderImage( RenderTexture source, RenderTexture destination )
    {
      int width  = 0 ;
      int height = 0 ;
      RenderTexture rt = null ;
      switch ( _postType )
      {
        case POST_FX_TYPE.PFT_OFF :
          Graphics.Blit( source, destination );
          break ;

        case POST_FX_TYPE.PFT_GRAY :
          width = 512 ;
          height = 256 ;
          rt = RenderTexture.GetTemporary( width, height, 0 );
          rt.filterMode = FilterMode.Bilinear ;
          Graphics.Blit(source, rt);
          Graphics.Blit( rt, destination, _material );
          RenderTexture.ReleaseTemporary( rt );
          break ;

        case POST_FX_TYPE.PFT_RADIAL_BLUR :
          width = 512 ;
          height = 256 ;
          rt = RenderTexture.GetTemporary( width, height, 0 );
          rt.filterMode = FilterMode.Bilinear ;
          Graphics.Blit( source, rt );
          _material.SetTexture( "_MainTex", rt );
          Graphics.Blit( rt, destination, _material );
          RenderTexture.ReleaseTemporary( rt );
          break ;

        case POST_FX_TYPE.PFT_BLOOM :
          // Agony tint fades by 2.75 per second, clamped to 0..1: 0.5 with a 0.02 s frame becomes
          // 0.445.
          _bloom_agonyTint = Mathf.Clamp01( _bloom_agonyTint - Time.deltaTime * 2.75f );
          // Both targets are the source size divided by downScale, at least 1: a 1280x720 source
          // with downScale 4 gives 320x180.
          RenderTexture r0 = RenderTexture.GetTemporary(
                      source.width / Mathf.Max(_bloom_downScale,1),
                      source.height/ Mathf.Max(_bloom_downScale,1),
                      0, _rtFormat );
          RenderTexture r1 = RenderTexture.GetTemporary(
                      source.width / Mathf.Max(_bloom_downScale,1),
                      source.height/ Mathf.Max(_bloom_downScale,1),
                      0, _rtFormat );

          _material.SetColor( "_ColorMix", _bloom_colorMix );
          // x is a quarter of colorMixBlend and w is 1 - intensity - agonyTint, so intensity 0.5
          // with no tint gives w 0.5.
          _material.SetVector( "_Parameter", new Vector4( _bloom_colorMixBlend * 0.25f, _bloom_amount, 0.0f, 1.0f - _bloom_intensity - _bloom_agonyTint ) );
          _material.SetVector( "_MainTex_TexelSize", new Vector4( 1.0f/r0.width, 1.0f/r0.height,0,0 ));
          // Downsample uses pass 1 while agonyTint is below 0.5 and pass 5 otherwise.
          Graphics.Blit( source, r0, _material, (_bloom_agonyTint < 0.5f) ? 1 : 5 );

          // With blurPass 2 passes 2 and 3 run and the result ends back in r0; any other value
          // runs pass 7 once into r1.
          if ( _bloom_blurPass == 2 )
          {
            Graphics.Blit(r0,r1,_material,2) ;
            // r0's old contents need not be preserved before pass 3 overwrites it.
            r0.DiscardContents();
            Graphics.Blit(r1,r0,_material,3) ;
          }
          else
          {
            Graphics.Blit(r0,r1,_material,7) ;
          }

          // For blurPass 1 the blurred image is in r1, for blurPass 2 it is in r0.
          _material.SetTexture( "_Bloom", ( _bloom_blurPass == 1 ) ? r1 : r0 );
          Graphics.Blit( source, destination, _material, 0 );

          // Temporaries are released every frame once the final blit has used them.
          RenderTexture.ReleaseTemporary( r0 );
          RenderTexture.ReleaseTemporary( r1 );
          break ;

        case POST_FX_TYPE.PFT_TWIST :
          width = 512 ;
          height = 256 ;
          rt = RenderTexture.GetTemporary( width, height, 0 );
          rt.filterMode = FilterMode.Bilinear ;
          Graphics.Blit( source, rt );
          _material.SetTexture( "_MainTex", rt );
          Graphics.Blit( rt, destination, _material );
          RenderTexture.ReleaseTemporary( rt );
          break ;
      }
    }

    /// <summary>
    /// Destroys the material it created; shader references are only dropped, not destroyed.
    /// </summary>
    void OnDestroy()
    {
      DestroyMaterial();
      _grayShader   = null ;
      _blurShader   = null ;
      _bloomShader  = null ;
      _twistShader  = null ;
    }
  }
}
