X1/Diffuse
_MainTex
_Color
