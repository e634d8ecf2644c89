X7/Post/MobileBloom
_ColorMix
_Parameter
_MainTex_TexelSize
_Bloom
