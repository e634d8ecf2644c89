// What the name-plate manager asks of a name plate (NickPad, NickPad1).
using UnityEngine;

namespace MMO.NickUI
{
    public interface BaseNickPad
    {
        BaseNickPad SetInfo(Transform father);
        void BindSCV(MMO.SC.SCV scv);
        void Update(float deltaTime, Camera main, Camera ui);
        bool visible { get; set; }
        void Del();
        void Destroy();
    }
}
