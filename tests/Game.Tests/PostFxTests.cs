/*
 * Sets PostFXUtils effect states the way Lua does and reads the private material on the main
 * camera to check the shader and properties each state writes. The constructor starts the world
 * and loads the built-in shaders before each test. Dispose destroys the component, so each test
 * starts without one. The last test checks ShaderManager.FindShader in three cases: shaders in the
 * built-in list, a shader found only through Shader.Find with a warning, and the X1/Diffuse
 * default.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using Zero.TelnoLio.Game;

namespace Game.Tests
{
    // Post effects on the main camera as Lua sets them, with shaders from ShaderManager.
    public class PostFxTests : IDisposable
    {
        public PostFxTests()
        {
            WorldData.Start();
            TestEnv.BuiltInShaders();
        }

        public void Dispose()
        {
            PostFXUtils.DestroyInstance();
        }

        /// <summary>
        /// Reads the private _material field of the main camera's PostFXUtils by reflection.
        /// </summary>
        private static Material Fx()
        {
            object fx = Camera.main.GetComponent<PostFXUtils>();
            return (Material)typeof(PostFXUtils).GetField("_material", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fx);
        }

        [Fact]
        public void GrayStateDrawsWithTheGrayShaderOnTheMainCamera()
        {
            PostFXUtils.SetGrayState(0.6f, 2f);
            // One engine step is taken before the camera component and its material are checked.
            EngineLoop.Step();
            Assert.True(Camera.main.GetComponent<PostFXUtils>().enabled);
            Assert.Equal("X7/Post/PostGray", Fx().shader.name);
            Assert.Equal(0.6f, Fx().GetFloat("_Amount"));
            Assert.Equal(2f, Fx().GetFloat("_GrayTimes"));
        }

        [Fact]
        public void EachStateSetsItsMaterialAndOffClearsIt()
        {
            PostFXUtils.SetRadialBlurState(new Vector3(0.5f, 0.5f, 0), 0.3f);
            EngineLoop.Step();
            // The centre given as a Vector3 is stored as a Vector4 with w 0; the blur's _MainTex
            // texture is 512 wide.
            Assert.Equal(new Vector4(0.5f, 0.5f, 0, 0), Fx().GetVector("_CenterPos"));
            Assert.Equal(512, Fx().GetTexture("_MainTex").width);
            PostFXUtils.SetBloomState(0.5f, 0.25f, 0f, 4, 1f, 1);
            EngineLoop.Step();
            Assert.Equal("X7/Post/MobileBloom", Fx().shader.name);
            // These arguments give _Parameter (0.0625, 1, 0, 0.5). The bloom texture is a quarter
            // of the screen width and has no depth buffer.
            Assert.Equal(new Vector4(0.0625f, 1f, 0f, 0.5f), Fx().GetVector("_Parameter"));
            Assert.Equal(Screen.width / 4, Fx().GetTexture("_Bloom").width);
            Assert.Equal(0, ((RenderTexture)Fx().GetTexture("_Bloom")).depth);
            EngineLoop.Step(10f);
            PostFXUtils.SetTwistState(new Vector4(0.5f, 0.5f, 0.2f, 0), 2f, 1f);
            // After 10 s of engine time, the twist's _TimeOffset is the current timeSinceLevelLoad
            // plus the last argument, 1.
            Assert.Equal(Time.timeSinceLevelLoad + 1f, Fx().GetFloat("_TimeOffset"));
            // The off state disables the component and drops its material; only DestroyInstance
            // removes the component itself.
            PostFXUtils.SetOffState();
            Assert.False(Camera.main.GetComponent<PostFXUtils>().enabled);
            Assert.Null(Fx());
            PostFXUtils.DestroyInstance();
            Assert.Null(Camera.main.GetComponent<PostFXUtils>());
        }

        [Fact]
        public void FindShaderTriesTheListThenShaderFindThenTheDefault()
        {
            string warned = "";
            Application.logMessageReceived += (m, s, t) => warned += m;
            foreach (var (name, property) in new[] { ("Post/PostGray", "_GrayTimes"), ("Post/RadialBlur", "_CenterPos"), ("Post/MobileBloom", "_Bloom"),
                ("Post/Twist", "_CenterRadius"), ("UI/UIImageETC", "_ETCTex"), ("Character/Monster/MonsterSelfLightingVertex", "_SpecIntensity") })
            {
                // Each shader in the built-in list is found under its own name, and a new material
                // made from it has that shader's property.
                Shader shader = ShaderManager.Instance.FindShader("X7/" + name); // the built-in list's, under its own name
                Assert.True(shader.name == "X7/" + name && new Material(shader).HasProperty(property), name);
            }
            // No warning has been logged yet: none of the listed shaders needed a fallback.
            Assert.Equal("", warned);
            string other = TestEnv.Bundle(Application.streamingAssetsPath + "/other.assetbundle", ("Outline.shader", "X7/Outline"));
            // Loading the asset puts X7/Outline where Shader.Find can see it. FindShader returns
            // it, and its name appears in a warning.
            AssetBundle.LoadFromFile(other).LoadAsset<Shader>("Outline.shader");
            Assert.Equal("X7/Outline", ShaderManager.Instance.FindShader("X7/Outline").name);
            Assert.Contains("X7/Outline", warned);
            // A name found by neither lookup returns the X1/Diffuse default.
            Assert.Equal("X1/Diffuse", ShaderManager.Instance.FindShader("X7/Missing").name);
        }
    }
}
