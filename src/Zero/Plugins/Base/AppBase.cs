// The maker's app base: turns the engine's messages into the *Proc hooks and ticks the added modules.
using System.Collections.Generic;
using UnityEngine;
using Zero.TelnoLio.Base;

namespace Zero.Plugins.Base
{
    public class AppBase : MonoBehaviour
    {
        private class ModuleSlot
        {
            public CAppModule module;
            public bool update;
            public bool fixedUpdate;
            public bool lateUpdate;
        }

        private readonly List<ModuleSlot> _modules = new List<ModuleSlot>();

        /// <summary>
        /// The module shares the app's lifetime: it is ticked as the flags say and destroyed in Destroy.
        /// Init is the caller's business.
        /// </summary>
        protected void AddModule(CAppModule module, bool update, bool fixedUpdate, bool lateUpdate)
        {
            _modules.Add(new ModuleSlot { module = module, update = update, fixedUpdate = fixedUpdate, lateUpdate = lateUpdate });
        }

        protected virtual void AwakeProc()
        {
        }

        protected virtual void StartProc()
        {
        }

        protected virtual void OnApplicationFocusProc(bool focus)
        {
        }

        protected virtual void OnApplicationPauseProc(bool pause)
        {
        }

        /// <summary>
        /// Destroys the modules, the last added first.
        /// </summary>
        protected virtual void Destroy()
        {
            for (int i = _modules.Count - 1; i >= 0; --i)
            {
                _modules[i].module.Destroy();
            }
            _modules.Clear();
        }

        private void Awake()
        {
            AwakeProc();
        }

        private void Start()
        {
            StartProc();
        }

        // Index loops: a module may be added while the others tick.
        private void Update()
        {
            for (int i = 0; i < _modules.Count; ++i)
            {
                if (_modules[i].update)
                    _modules[i].module.Update();
            }
        }

        private void FixedUpdate()
        {
            for (int i = 0; i < _modules.Count; ++i)
            {
                if (_modules[i].fixedUpdate)
                    _modules[i].module.FixedUpdate();
            }
        }

        private void LateUpdate()
        {
            for (int i = 0; i < _modules.Count; ++i)
            {
                if (_modules[i].lateUpdate)
                    _modules[i].module.LateUpdate();
            }
        }

        private void OnApplicationFocus(bool focus)
        {
            OnApplicationFocusProc(focus);
        }

        private void OnApplicationPause(bool pause)
        {
            OnApplicationPauseProc(pause);
        }

        private void OnDestroy()
        {
            Destroy();
        }
    }
}
