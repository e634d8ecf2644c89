X7/UI/TransparentAlphaPattern
_BGDiff
_BGColor
