/*
 * Checks that stage progress events reach GameLoadingView and are combined by weight into one bar.
 */
using Xunit;
using Zero.TelnoLio.Base;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // The start chain reports stage progress as events; the loading view weighs the stages into one bar.
    public class LoadingProgressTests
    {
        private static void Report(GameLoadingTaskType task, float progress)
        {
            EventDispatcher.TriggerEvent<GameLoadingTaskType, float>(GameLoadingEvent.TaskProgUpdated, task, progress);
        }

        [Fact]
        public void StageEventsReachTheLoadingViewWeighted()
        {
            GameLoadingView view = GameLoadingView.Instance;
            view.Init();
            view.SetTaskProgresses(new[] { GameLoadingTaskType.ResDepFile, GameLoadingTaskType.ShaderList }, new[] { 0.25f, 0.75f });
            Report(GameLoadingTaskType.ResDepFile, 1f);
            Report(GameLoadingTaskType.ShaderList, 0.5f);
            Report(GameLoadingTaskType.GameInit, 1f);
            // 0.25 × 1 + 0.75 × 0.5 = 0.625; GameInit has no weight here, so its report adds
            // nothing.
            Assert.Equal(0.625f, view.progress, 3);
        }
    }
}
