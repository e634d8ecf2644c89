/*
 * Base for objects that wrap one asset loaded from storage. BasicResSet stores the asset and a
 * completion callback, and GetObj and GetBasicRes hand the asset back. Subclasses override GetObj,
 * Destroy and UpdateStop to add their own behavior. The protected helpers free Unity objects
 * either by unloading them or by destroying them outright.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Zero.TelnoLio.Base
{
    /// <summary>
    /// B per object need loaded from file system
    /// </summary>
    public class BaseContent
    {
        protected Object _basicRes;
        protected RIContentType _contentType;
        protected BasicResSetFinished _brsCallback;

        public BaseContent()
        {
            _basicRes = null;
        }
        public virtual void BasicResSet(string resPath, Object basicRes, BasicResSetFinished brsCallback)
        {
            _basicRes = basicRes;
            _brsCallback = brsCallback;
        }

        public RIContentType contentType
        {
            get
            {
                return _contentType;
            }
        }
        public Object GetBasicRes()
        {
            return _basicRes;
        }
        public virtual Object GetObj()
        {
            return _basicRes;
        }
        public virtual void Destroy()
        {
            // Only the reference is dropped here; the asset itself is freed only through
            // UnloadUObj or DestroyUObj.
            _basicRes = null;
        }
        public virtual void UpdateStop()
        {
            
        }
        /// <summary>
        /// For an AudioClip the sample data is released before the asset itself is unloaded; other
        /// object types skip that step.
        /// </summary>
        protected void UnloadUObj(Object uobj)
        {
            AudioClip ac = uobj as AudioClip;
            if (ac != null)
            {
                ac.UnloadAudioData();
            }
            Resources.UnloadAsset(uobj);
        }
        /// <summary>
        /// Passing true to DestroyImmediate allows assets to be destroyed, not only scene
        /// instances; a null argument does nothing.
        /// </summary>
        protected void DestroyUObj(Object uobj)
        {
            if (uobj != null)
            {
                Object.DestroyImmediate(uobj, true);
            }
        }
    }
}
