X7/Post/Twist
_MainTex
_Angle
_TimeScale
_TimeOffset
_CenterRadius
