X7/Post/RadialBlur
_MainTex
_CenterPos
_Amount
