/*
 * Tests UIModel through its camera and render texture. Make starts WorldData and loads the
 * built-in shaders. It then builds a 256x128 model with index 3 under a new root, in the given
 * texture format. The tests check the model's placement, texture and culling, the pattern material
 * for a format without alpha, resizing, hiding and showing, and teardown.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zero.TelnoLio.Game;
using Zero.TelnoLio.UI;

namespace Game.Tests
{
    // A 3D model shown in the UI through its own camera and render texture, as Lua makes and drives UIModel.
    public class UIModelTests
    {
        // The built-in shader list (with the alpha-pattern shader) is loaded before the model is made.
        private static UIModel Make(RenderTextureFormat format)
        {
            WorldData.Start();
            TestEnv.BuiltInShaders();
            return new UIModel(3, new GameObject("UIModels"), 0, 0, 256, 128, format);
        }

        [Fact]
        public void ModelCameraRendersItsLayerIntoTheRawImage()
        {
            UIModel model = Make(RenderTextureFormat.ARGB32);
            Camera cam = model.GetCamera();
            RawImage raw = new GameObject("Raw", typeof(RawImage)).GetComponent<RawImage>();
            model.SetRawImage(raw);
            Assert.Equal(new Vector3(300, 10000, 0.29f), model.GetUIModelRoot().transform.position);
            Assert.Same(cam.targetTexture, raw.texture);
            Assert.Equal(new Vector2(256, 128), new Vector2(raw.texture.width, raw.texture.height));
            Assert.True(cam.orthographic);
            // Only the UIModel layer's bit is set in the mask.
            Assert.Equal(1 << LayerMask.NameToLayer("UIModel"), cam.cullingMask);
            // With ARGB32 the RawImage keeps its default material.
            Assert.Same(raw.defaultMaterial, raw.material);
        }

        [Fact]
        public void AFormatWithoutAlphaGetsTheAlphaPatternMaterial()
        {
            UIModel model = Make(RenderTextureFormat.RGB565);
            RawImage raw = new GameObject("Raw", typeof(RawImage)).GetComponent<RawImage>();
            model.SetRawImage(raw);
            // One call sets both the material's _BGColor, with alpha 1, and the camera background.
            model.SetBgColor(1, 0, 0);
            Assert.Equal("X7/UI/TransparentAlphaPattern", raw.material.shader.name);
            Assert.Equal(0.02f, raw.material.GetFloat("_BGDiff"));
            Assert.Equal(new Vector4(1, 0, 0, 1), raw.material.GetVector("_BGColor"));
            Assert.Equal(Color.red, model.GetCamera().backgroundColor);
        }

        [Fact]
        public void ResizedShownHiddenAndDestroyed()
        {
            UIModel model = Make(RenderTextureFormat.ARGB32);
            Camera cam = model.GetCamera();
            model.SetSizeAndPosition(3f, new Vector3(0, 1, 2));
            Assert.Equal(new Vector3(0, 1, 2), cam.transform.localPosition);
            Assert.Equal(3f, cam.orthographicSize);
            // The reset size is 1.5, not the 3 set above.
            model.ResetSizeAndPosition();
            Assert.Equal(1.5f, cam.orthographicSize);
            model.HideModel();
            Assert.False(model.IsActive());
            model.SetActive(true);
            Assert.True(model.IsActive());
            RenderTexture rt = cam.targetTexture;
            model.Destroy();
            // Unity destroys objects at the end of the frame, so a step must run before the null
            // checks.
            EngineLoop.Step();
            Assert.True(cam == null && rt == null && model.GetUIModelRoot() == null);
            // IsActive still answers, with false, after the model is destroyed.
            Assert.False(model.IsActive());
        }
    }
}
