X7/Post/PostGray
_Amount
_GrayTimes
