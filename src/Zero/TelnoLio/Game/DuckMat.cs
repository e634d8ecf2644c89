/*
 * Pools material instances per shader for one source material. The first entry wraps the material
 * passed to the constructor. GetShaderMaterial adds an entry the first time a shader name is asked
 * for: it clones the first entry's base and swaps in the shader that ShaderManager finds. Callers
 * either share an entry's base material, or take a private copy and hand it back through
 * RestoreMaterial, which sends it by shader name to the matching entry's spare queue. Dispose
 * tears entries down from last to first and destroys the bases of added entries, but not the first
 * entry's base.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    public class DuckMat
    {
        /// <summary>
        /// One shader's base material, its flash variant and a queue of spare copies that
        /// GetSingleMat hands out.
        /// </summary>
        private class MatItem
        {
            private string _shaderName;
            private Material _baseMat;
            private Material _flashMat;

            /// <summary>
            /// Copies that have been handed back and wait for reuse; RestoreSingMat bounds the
            /// queue by DuckDefine.matCache.
            /// </summary>
            private Queue<Material> _newMat;

            public MatItem(Material one)
            {
                _baseMat = one;
                _shaderName = _baseMat.shader.name;
                _newMat = new Queue<Material>();
                // A separate flash copy is built only for the flash shader with flash enabled;
                // otherwise the flash material is the base itself, which Dispose checks so it does
                // not destroy the base.
                if (_baseMat.shader.name == DuckDefine.FlashShaderName && DuckDefine.Flash)
                {
                    _flashMat = new Material(one);
                    // Quadruples the flash property with a floor of 1: 0.2 becomes 1 and 0.5
                    // becomes 2.
                    _flashMat.SetFloat(DuckDefine.FlashName, Mathf.Max(_flashMat.GetFloat(DuckDefine.FlashName) * 4, 1));
                }
                else
                {
                    _flashMat = one;
                }
            }

            public string shaderName
            {
                get
                {
                    return _shaderName;
                }
            }

            public Material baseMat
            {
                get
                {
                    return _baseMat;
                }
            }

            /// <summary>
            /// Reuses a handed-back copy if one is queued, else clones the base, so no other caller
            /// holds the returned material.
            /// </summary>
            public Material GetSingleMat()
            {
                if (_newMat.Count > 0)
                {
                    return _newMat.Dequeue();
                }
                else
                {
                    return new Material(_baseMat);
                }
            }

            public Material GetFlash()
            {
                return _flashMat;
            }

            /// <summary>
            /// The base and flash materials are shared, so handing them back is ignored. A spare is
            /// destroyed only when the queue already holds more than matCache items: with matCache
            /// 4 the queue grows to 5 before spares are destroyed.
            /// </summary>
            public void RestoreSingMat(Material mat)
            {
                if (mat == _baseMat) return;
                if (mat == _flashMat) return;
                if (_newMat.Count > DuckDefine.matCache)
                {
                    Object.DestroyImmediate(mat);
                }
                else
                {
                    _newMat.Enqueue(mat);
                }
            }

            /// <summary>
            /// Destroys pooled spares and the flash copy made here; the base is just dropped, since
            /// the owner destroys it.
            /// </summary>
            public void Dispose()
            {
                while (_newMat.Count > 0)
                {
                    Object.DestroyImmediate(_newMat.Dequeue());
                }
                if (_flashMat != _baseMat) Object.DestroyImmediate(_flashMat);
                _baseMat = null;
                _flashMat = null;
            }
        }

        private List<MatItem> _matList;

        public DuckMat(Material one)
        {
            _matList = new List<MatItem>();
            _matList.Add(new MatItem(one));
        }

        /// <summary>
        /// With shared true, every caller gets the same material; with false, the caller gets a
        /// private copy to return through RestoreMaterial.
        /// </summary>
        public Material GetBaseMaterial(bool shared = true)
        {
            if (shared) return _matList[0].baseMat;
            else return _matList[0].GetSingleMat();
        }

        public Material GetFlash()
        {
            return _matList[0].GetFlash();
        }

        public Material GetShaderMaterial(string shader, bool shared = true)
        {
            int count = _matList.Count;
            for (int i = 0; i < count; i++)
            {
                if (_matList[i].shaderName.Equals(shader))
                {
                    if (shared) return _matList[i].baseMat;
                    else return _matList[i].GetSingleMat();
                }
            }
            // No entry exists for this shader yet. One is added only if the shader can be found;
            // otherwise the request falls back to entry 0.
            Shader sd = ShaderManager.Instance.FindShader(shader);

            if (sd != null)
            {
                Material newMat = new Material(_matList[0].baseMat);
                newMat.shader = sd;
                _matList.Add(new MatItem(newMat));
                // count still holds the size from before the Add, so _matList[count] is the entry
                // just added.
                return shared ? newMat : _matList[count].GetSingleMat();
            }
            else return GetBaseMaterial(shared);
        }

        /// <summary>
        /// Matching is by the material's current shader name, so a copy whose shader was changed
        /// goes to that shader's entry. A copy that matches no entry is neither pooled nor
        /// destroyed here.
        /// </summary>
        public void RestoreMaterial(Material mat)
        {
            int count = _matList.Count;
            for (int i = 0; i < count; i++)
            {
                if (_matList[i].shaderName == mat.shader.name)
                {
                    _matList[i].RestoreSingMat(mat);
                    return;
                }
            }
        }

        public void Dispose()
        {
            // Added entries own their cloned base, so it is destroyed here. The loop stops above
            // index 0 because that base came in through the constructor and is not destroyed.
            for (int i = (_matList.Count - 1); i > 0; i--)
            {
                GameObject.DestroyImmediate(_matList[i].baseMat);
                _matList[i].Dispose();
            }
            _matList[0].Dispose();
            _matList.Clear();
        }
    }
}
