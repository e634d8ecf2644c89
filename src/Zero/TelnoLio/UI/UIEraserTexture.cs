/********************************************************************
	purpose:	擦除Rule
*********************************************************************/



using UnityEngine;
using UnityEngine.UI;
using Zero.TelnoLio.Base;
namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// Keeps a square mask texture whose red channel is set by Reset and cleared to 0 by Erase,
    /// mirrored in _colorList and bound to the Image material's _RendTex property.
    /// </summary>
    public class UIEraserTexture : MonoBehaviour
    {
        /// <summary>
        /// The mask is always square: 64x64 for small maps, 128x128 for large ones.
        /// </summary>
        private const int _minSize = 64;
        private const int _maxSize = 128;
        private Image _image;
        //是否使用小size渲染图
        private bool _useSmallSize = true;
        private Texture2D _texRender;
        /// <summary>
        /// CPU copy of the mask pixels; Erase reads it to skip cells already cleared, and
        /// GetTexturePixels hands it out.
        /// </summary>
        private Color[] _colorList;

        private const float _roudOffset = 0.33f;

        //擦除区域的四个角点
        private Vector2 _pointOne;
        private Vector2 _pointTwo;
        private Vector2 _pointThird;
        private Vector2 _pointForth;

        //缩放比例
        public float Rate = 0.7f;
        //渲染纹理使用较小size的压值
        public int MapSizeThreashold = 50;

        public bool UseSmallSize
        {
            get { return _useSmallSize; }
        }

        void Awake()
        {
            _image = GetComponent<Image>();
            // The texture starts at 64, so this flag must start true for LoadTextureByMapSize to
            // detect a size change.
            _useSmallSize = true;
            _texRender = new Texture2D(_minSize, _minSize, GetLessRenderTextureFormat(), false);
            _texRender.filterMode = FilterMode.Point;
            _colorList = _texRender.GetPixels();
        }

        //擦除的时候需要知道地图的大小，为了使得地图横向扩张而不改变纵向可以视区域
        public void Reset(int mapRaws, int mapCols, int alpha = 1)
        {
            // Sizing comes first because a resize replaces _colorList, which would discard the
            // fill below.
            LoadTextureByMapSize(mapRaws, mapCols);
            for (int i = 0; i < _colorList.Length; i++)
            {
                // Only red is written, and the int alpha becomes 0 or 1 in practice; the other
                // channels keep what GetPixels returned.
                _colorList[i].r = alpha;
            }

            _texRender.SetPixels(_colorList);
            _texRender.Apply();
            
            _image.material.SetTexture("_RendTex", _texRender);
        }

        public void Erase(float xRate, float yRate, float rectWidth, float rectHeight, int width, int height)
        {
            // xRate and yRate are fractions of the texture, e.g. 0.5 on a 64 texture gives centre
            // 32.
            int curCenterX = Mathf.FloorToInt(_texRender.width * xRate);
            int curCenterY = Mathf.FloorToInt(_texRender.height * yRate);
            int erasedWidth = 0, erasedHeight = 0;
            // The half-extent along the rect's shorter side is stretched by its aspect ratio.
            // Example: width 10, height 10, rect 200x100 gives erasedWidth 5 and erasedHeight
            // 5*200/100 = 10. width/2 and height/2 are integer divisions.
            if (rectHeight > rectWidth)
            {
                erasedWidth = Mathf.FloorToInt(width/2 * rectHeight / rectWidth);
                erasedHeight = Mathf.FloorToInt(height / 2);
            }
            else
            {
                erasedWidth = Mathf.FloorToInt(width / 2);
                erasedHeight = Mathf.FloorToInt(height / 2 * rectWidth / rectHeight);
            }
            // The bounds are clamped to the texture; the max bounds are exclusive in the loops
            // below.
            int xMinRate = curCenterX - erasedWidth;
            if (xMinRate < 0) xMinRate = 0;
            int xMaxRate = curCenterX + erasedWidth;
            if (xMaxRate > _texRender.width) xMaxRate = _texRender.width;
            int yMinRate = curCenterY - erasedHeight;
            if (yMinRate < 0) yMinRate = 0;
            int yMaxRate = curCenterY + erasedHeight;
            if (yMaxRate > _texRender.height) yMaxRate = _texRender.height;


            //计算擦除边界
            int cornerOffset = Mathf.CeilToInt(Mathf.Abs(yMaxRate - yMinRate) / 4);
            _pointOne = new Vector2(xMinRate, yMaxRate - cornerOffset);
            _pointTwo = new Vector2(xMaxRate, yMaxRate - cornerOffset);
            _pointThird = new Vector2(xMinRate, yMinRate + cornerOffset);
            _pointForth = new Vector2(xMaxRate, yMinRate + cornerOffset);

            bool changed = false;
            for (int w = xMinRate; w < xMaxRate; w++)
            {
                for (int h = yMinRate; h < yMaxRate; h++)
                {
                    bool inArea = IsPointInAerea(new Vector2(w, h));
                    // Row-major index; height serves as the row stride because the texture is
                    // square.
                    if (_colorList[w + h * _texRender.height].r == 0 || !inArea)
                    {
                        continue;
                    }
                    changed = true;
                    _colorList[w + h * _texRender.height].r = 0;
                    // The texture and _colorList are updated together so later Erase calls see
                    // cleared cells.
                    _texRender.SetPixel(w, h, _colorList[w + h * _texRender.height]);
                }

            }

            // Apply uploads to the GPU, so it runs only when at least one cell flipped.
            if (changed)
            {
                _texRender.Apply();
                _image.material.SetTexture("_RendTex", _texRender);
            }
        }

        /// <summary>
        /// Returns the live array, not a copy, so edits by the caller change the mask state.
        /// </summary>
        public Color[] GetTexturePixels()
        {
            return _colorList;
        }

        /// <summary>
        /// colorList must match the pixel count of the size picked from the map size (4096 or
        /// 16384) for SetPixels; the data is copied so the caller keeps its array.
        /// </summary>
        public void SetTexturePixels(Color[] colorList, int mapWidth, int mapHeight)
        {
            LoadTextureByMapSize(mapWidth, mapHeight);

            _colorList = new Color[colorList.Length];

            for (int i = 0; i < colorList.Length; i++)
                _colorList[i] = colorList[i];
            
            _texRender.SetPixels(_colorList);
            _texRender.Apply();

            _image.material.SetTexture("_RendTex", _texRender);
        }

        public void DestroyTexture()
        {
            // Reset, Erase and SetTexturePixels need _texRender, so none of them can run after
            // this.
            Object.Destroy(_texRender);
            _texRender = null;
        }

        TextureFormat GetLessRenderTextureFormat()
        {
            // Takes the first supported format in this order; each has a red channel, which is all
            // the mask writes.
            if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB565))
                return TextureFormat.RGB565;
            else if (SystemInfo.SupportsTextureFormat(TextureFormat.RGBA4444))
                return TextureFormat.RGBA4444;
            else if (SystemInfo.SupportsTextureFormat(TextureFormat.RGB24))
                return TextureFormat.RGB24;
            else if (SystemInfo.SupportsTextureFormat(TextureFormat.ARGB32))
                return TextureFormat.ARGB32;
            else
            {
                ZLogger.Warning("不支持RGB565,RGBA4444,RGB24,ARGB32!");
                return TextureFormat.ARGB32;
            }
        }

        /// <summary>
        /// Example: threshold 50 and a 40x60 map gives 60 &gt; 50, so the 128 texture is used;
        /// nothing happens if the size class is unchanged.
        /// </summary>
        void LoadTextureByMapSize(int mapRaws, int mapCols)
        {
            bool useSmall = true;
            if (mapRaws > MapSizeThreashold || mapCols > MapSizeThreashold)
            {
                useSmall = false;
            }

            if (_useSmallSize != useSmall)
            {
                if (useSmall)
                    _texRender.Resize(_minSize, _minSize, GetLessRenderTextureFormat(), false);
                else
                    _texRender.Resize(_maxSize, _maxSize, GetLessRenderTextureFormat(), false);

                // Texture contents are undefined after Resize, so the array is refetched; both
                // callers then overwrite every pixel.
                _colorList = _texRender.GetPixels();
                _useSmallSize = useSmall;
            }
        }

        //判断点是否在四个角点围成的区域内
        bool IsPointInAerea(Vector2 curPoint)
        {
            // Offsets of the point from each corner point; points one and two sit on the top edge
            // and points three and four on the bottom edge.
            Vector2 toOne = curPoint - _pointOne;
            Vector2 toTwo = curPoint - _pointTwo;
            Vector2 toThird = curPoint - _pointThird;
            Vector2 toForth = curPoint - _pointForth;

            // Each test keeps the point on the inner side of a line with slope ±Rate through a
            // corner point. This bevels all four corners of the rectangle, giving an octagon-like
            // shape.
            bool belowOne = Rate * toOne.x >= toOne.y;
            bool belowTwo = -Rate * toTwo.x >= toTwo.y;
            bool aboveThird = -Rate * toThird.x <= toThird.y;
            bool aboveForth = Rate * toForth.x <= toForth.y;

            return belowOne && belowTwo && aboveThird && aboveForth;
        }

    }
}
