/*
 * Gives every ParticleSystem transform under this GameObject, itself included, the same uniform
 * local scale; Awake collects them once, and SetScale reapplies to that list only when the value
 * changes.
 */
using UnityEngine;

namespace Zero.TelnoLio.UI
{
    public class SkillParticleScale : MonoBehaviour {

        private float _scaleSize = 1;
        private ParticleSystem[] _pss = null;


        // Use this for initialization
        void Awake()
        {
            _pss = this.gameObject.GetComponentsInChildren<ParticleSystem>();
            // A SetScale call made before Awake only stores the value because _pss is still null,
            // and this applies it; a scale of 1 leaves the prefab's own scales untouched.
            if (_pss != null && _scaleSize != 1)
            {
                int psNum = _pss.Length;
                for(int i = 0 ; i < psNum;i++)
                {
                    _pss[i].transform.localScale = Vector3.one * _scaleSize;
                }
            }
        }

        public void SetScale(float scale)
        {
            if(_scaleSize != scale)
            {
                _scaleSize = scale;
                if(_pss != null)
                {
                    int psNum = _pss.Length;
                    for (int i = 0; i < psNum; i++)
                    {
                        _pss[i].transform.localScale = Vector3.one * _scaleSize;
                    }
                }
            }
           
        }
    }
}
