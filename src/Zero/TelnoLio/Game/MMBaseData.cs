/*
 * Reads camera parameters from a loaded text asset: once the base loader succeeds, _OK parses the
 * asset bytes as MinimapJson and caches the field of view and three matrices. GetOnScreenPos then
 * projects scene positions to screen pixels with them. RenderInfo pairs an integer id with a
 * four-component scale and offset.
 */
using UnityEngine;
using System.IO;
using System;
using Zero.TelnoLio.Utils;

namespace Zero.TelnoLio.Game
{
  public class CameraDataItem : LoadGoItem 
  {
    float      _fov;
    Matrix4x4  _worldToCamera;
		Matrix4x4  _cameraToWorld;
		Matrix4x4  _projection;
		
    public float    Fov { get { return _fov; } }
		public Matrix4x4  WorldToCamera { get { return _worldToCamera; } }
		public Matrix4x4  CameraToWorld { get { return _cameraToWorld; } }
		public Matrix4x4  Projection    { get { return _projection; } }

    void InitMatrix4x4(byte[] bytes)
    {
      MemoryStream    _stream = new MemoryStream(bytes);
      BinaryReader _reader = new BinaryReader(_stream);
      // BinaryReader.ReadString expects a 7-bit encoded length prefix before UTF-8 text, so the
      // asset must be written in that format, not as bare JSON.
      string jsonStr = _reader.ReadString();
      MinimapJson json = MinimapJson.FromJson(jsonStr);

      _fov		          = json.fov ;
      _worldToCamera 	  = json.worldToCamera ;
      _cameraToWorld	  = json.cameraToWorld ;
      _projection		    = json.projection ;

      _stream.Close();
      _stream.Dispose();
      _reader.Close();
    }

    public CameraDataItem( string path, Action<UnityEngine.Object> successCallback, Action failCallBack, Action cancelCallback ) 
      : base( path, successCallback, failCallBack, cancelCallback )
    {
    }

    protected override void _OK()
    {
      // This item produces no game object, so the success callback receives null.
      _go = null ;
      InitMatrix4x4((_item.res as TextAsset).bytes);
      if ( _success != null )
      {
        _success( null ) ;
      }
    }
    public Vector2 GetOnScreenPos( Vector3 scenePos, int screenW,  int screenH)
    {
      // While _ok is false the matrices may still be defaults, so a zero vector is returned
      // instead of projecting.
      if (!_ok)
      {
        return Vector2.zero ;
      }

			return MapUtil.OnScreenPos(_worldToCamera, _projection, scenePos, screenW, screenH);
    }
    public override void Dispose()
    {
      base.Dispose();
    }
  }

  public struct RenderInfo
  {
    public int id ;
    public Vector4 scale_offset ;
    public RenderInfo( int _id, Vector4 _offsetScale )
    {
      id = _id ;
      scale_offset = _offsetScale ;
    }
  }
}
