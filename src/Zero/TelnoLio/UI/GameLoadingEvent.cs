/*
 * Declares one static string key that names a loading-progress event.
 */
using UnityEngine;

namespace Zero.TelnoLio.UI {
    public class GameLoadingEvent {
        public static readonly string TaskProgUpdated = "GameLoadingEvent.TaskProgUpdated";
    }
}
