using System;
using UnityEngine;

namespace Zero.TelnoLio.Game
{
    /// <summary>
    /// 游戏内宏定义
    /// </summary>
	public class GameDefine
	{
        /// <summary>
        /// 表示加载原生assetbundle
        /// </summary>
        public static bool LOAD_ASSETBUNDLE
        {
            get { return true; }
        }

        /// <summary>
        /// 游戏版本宏 发布版定义
        /// </summary>
        public static bool GAME_PUBLISH
        {
            get { return true; }
        }

        /// <summary>
        /// 游戏版本宏  发布版不显示基础数据
        /// </summary>
        public static bool GAME_PUBLISH_NOTSHOWDEBUG
        {
            get { return false; }
        }

        /// <summary>
		/// 游戏版本宏 开发版定义
		/// </summary>
		public static bool GAME_DEV_PUBLISH
        {
            get { return false; }
        }

        /// <summary>
        /// 游戏版本宏 测试版定义
        /// </summary>
        public static bool GAME_BETA_PUBLISH
        {
            get { return false; }
        }

        /// <summary>
        /// 游戏版本宏 测试版定义(EditorMode=false)
        /// </summary>
        public static bool GAME_TEST_PUBLISH
        {
            get { return false; }
        }

        /// <summary>
        /// 游戏版本宏  稳定版(EditorMode=false;AssetsLoadMode=2;VerViewOpen=true;PrintLog=1)
        /// </summary>
        public static bool GAME_STABLE_PUBLISH
        {
            get { return false; }
        }

        /// <summary>
		/// 是否使用Unity5 官方框架打包
		/// </summary>
		public static bool UNITY_5
        {
            get
            {
#if UNITY_5
					return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否使用Unity2017
        /// </summary>
        public static bool UNITY_2017
        {
            get
            {
#if UNITY_2017
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否编辑器环境
        /// </summary>
        public static bool UNITY_EDITOR
        {
            get
            {
#if UNITY_EDITOR
                    return true;
#else
                return false;
#endif
            }
        }


        /// <summary>
		/// 是否IPHone
		/// </summary>
		public static bool UNITY_IPHONE
        {
            get
            {
#if UNITY_IPHONE
				return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否IOS平台
        /// </summary>
        public static bool UNITY_IOS
        {
            get
            {
#if UNITY_IOS
					return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否Android平台
        /// </summary>
        public static bool UNITY_ANDROID
        {
            get
            {
#if UNITY_ANDROID
				return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否PC平台
        /// </summary>
        public static bool UNITY_STANDALONE
        {
            get
            {
#if UNITY_STANDALONE
					return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否使用互斥锁
        /// </summary>
        public static bool MUTEX_LOCK
        {
            get
            {
#if MUTEX_LOCK
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 是否是MyDuck项目
        /// </summary>
        public static bool MYDUCK
        {
            get
            {
#if MYDUCK
                return true;
#else
                return false;
#endif
            }
        }

        /// <summary>
        /// 版本宏  是否64位
        /// </summary>
        public static bool UNITY_X64MODE
        {
            get { return IntPtr.Size == 8; }
        }

        /// <summary>
        /// 获取mono虚拟机版本
        /// </summary>
        private static string _mono_version = null;

        public static string MONO_VERSION
        {
            get
            {
                if (null == _mono_version)
                {
                    _mono_version = "unknow";
                    Type type = Type.GetType("Mono.Runtime");

                    if (null != type)
                    {
                        System.Reflection.MethodInfo DisplayName = type.GetMethod("GetDisplayName",
                                                                            System.Reflection.BindingFlags.NonPublic |
                                                                            System.Reflection.BindingFlags.Static);
                        if (null != DisplayName)
                        {
                            System.Object objmonostr = DisplayName.Invoke(null, null);
                            _mono_version = objmonostr.ToString();
                        }
                    }
                }

                return _mono_version;
            }
        }

        //////////////////////////////////////// 游戏版本相关 /////////////////////////////////////////////////////
        //////// 如无必要，不改动

        /// <summary>
        /// 游戏版本号
        /// </summary>
        private static string _version = "undefine";
        public static string GAME_VERSION
        {
            get { return _version; }
            set { _version = value; }
        }
    }


    /// <summary>
    /// 层级宏 
    /// </summary>
    public class LayerType
    {
        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null || layerNames.Length == 0)
                return 0;

            int mask = 1 << LayerMask.NameToLayer(layerNames[0]);

            for (int i = 1; i < layerNames.Length; i++)
                mask = mask | 1 << LayerMask.NameToLayer(layerNames[i]);

            return mask;
        }

        public static int GetLayer(string layerName)
        {
            return LayerMask.NameToLayer(layerName);
        }

        public static string GetLayerName(int layer)
        {
            return LayerMask.LayerToName(layer);
        }

        //——————————————————————————————————------------------------------
        public static string Layer_Default = "Default";
        public static int Layer_Default_L = GetLayer(Layer_Default);
        //——————————————————————————————————------------------------------
        public static string Layer_TransparentFX = "TransparentFX";
        public static int Layer_TransparentFX_L = GetLayer(Layer_TransparentFX);
        //——————————————————————————————————------------------------------
        public static string Layer_Ignore_Raycast = "Ignore Raycast";
        public static int Layer_Ignore_Raycast_L = GetLayer(Layer_Ignore_Raycast);
        //——————————————————————————————————------------------------------
        public static string Layer_Water = "Water";
        public static int Layer_Water_L = GetLayer(Layer_Water);
        //——————————————————————————————————------------------------------
        public static string Layer_UI = "UI";
        public static int Layer_UI_L = GetLayer(Layer_UI);
        //——————————————————————————————————------------------------------
        public static string Layer_Map = "Map";
        public static int Layer_Map_L = GetLayer(Layer_Map);
        //——————————————————————————————————------------------------------
        public static string Layer_AdditiveScene = "AdditiveScene";
        public static int Layer_AdditiveScene_L = GetLayer(Layer_AdditiveScene);
        //——————————————————————————————————------------------------------
        public static string Layer_UIModel = "UIModel";
        public static int Layer_UIModel_L = GetLayer(Layer_UIModel);
        //——————————————————————————————————------------------------------
        public static string Layer_Role = "Role";
        public static int Layer_Role_L = GetLayer(Layer_Role);
        //——————————————————————————————————------------------------------
        public static string Layer_Walkable = "Walkable";
        public static int Layer_Walkable_L = GetLayer(Layer_Walkable);
        //——————————————————————————————————------------------------------
        public static string Layer_Not_Walkable = "Not Walkable";
        public static int Layer_Not_Walkable_L = GetLayer(Layer_Not_Walkable);
        //——————————————————————————————————------------------------------
        public static string Layer_Flyable = "Flyable";
        public static int Layer_Flyable_L = GetLayer(Layer_Flyable);
        //——————————————————————————————————------------------------------
        public static string Layer_Ex1 = "Ex1";
        public static int Layer_Ex1_L = GetLayer(Layer_Ex1);
        //——————————————————————————————————------------------------------
        public static string Layer_Ex2 = "Ex2";
        public static int Layer_Ex2_L = GetLayer(Layer_Ex2);
        //——————————————————————————————————------------------------------
        public static string Layer_NoCamera = "NoCamera";
        public static int Layer_NoCamera_L = GetLayer(Layer_NoCamera);
        //——————————————————————————————————------------------------------
        public static string Layer_T4M = "T4M";
        public static int Layer_T4M_L = GetLayer(Layer_T4M);
    }
}
