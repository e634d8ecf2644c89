-- The Lua entry that LuaModule requires: the globals the C# side calls, in their plainest form.
-- The game's own scripts are not part of this project; this entry only starts and ends the run.
game = { updates = 0, lateUpdates = 0, fixedUpdates = 0, focus = true, paused = false, started = false }

function Update(time, unscaledTime, deltaTime, unscaledDeltaTime)
    game.updates = game.updates + 1
end

function FixedUpdate(fixedDeltaTime)
    game.fixedUpdates = game.fixedUpdates + 1
end

function LateUpdate()
    game.lateUpdates = game.lateUpdates + 1
end

function OnApplicationFocusProc(focus)
    game.focus = focus
end

function OnApplicationPauseProc(pause)
    game.paused = pause
end

NativeInterface = {}

function NativeInterface.HandleNativeCall(jsonStr)
    game.nativeCall = jsonStr
end

function StartGame()
    CS.Zero.TelnoLio.UI.GameLoadingView.Instance:SetActive(false, true)
    game.started = true
    CS.UnityEngine.Debug.Log("[Lua] game started")
end

function ExitGame()
    CS.UnityEngine.Debug.Log("[Lua] exit")
    CS.UnityEngine.Application.Quit()
end

function DestroyGame()
    game.destroyed = true
    CS.UnityEngine.Debug.Log("[Lua] game destroyed")
end
