/*
 * Draws a grid of colored quads that fill the graphic's rect. Each quad takes a UV cell from a
 * texture laid out as tRows by tCols cells. UpdateMesh parses a flat int array into GridInfo
 * records, stores the layout and UV sizes, and marks the vertices dirty. Unity's mesh rebuild then
 * calls OnPopulateMesh. That calls GenerateNormalVertices, which uses GetUVList and AddQuad to
 * emit one quad per in-range record. The fields written by UpdateMesh are the only state the
 * rebuild reads.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    /// <summary>
    /// 网格图
    /// 如何使用：传入灰度纹理和一组数据，网格图会按照数据参数在当前渲染矩形中刷新出一个网格图
    /// </summary>
    public class GridImage : MaskableGraphic
    {
        private List<GridInfo> _gridList = new List<GridInfo>();

        private int _maxGridX = 1;
        private int _maxGridY = 1;

        private float _rawOffset = 0;
        private float _colOffset = 0;

        private float _textureOffset = 0;

        /// <summary>
        /// 按照网格数据渲染网格，数据顺序为x,y,raw,col,alpha 总共5项，分别对应三张贴图的(行，列)以及当前素材图的(x,y)
        /// </summary>
        /// <param name="gridInfo"></param>
        /// <param name="raw"></param>
        /// <param name="colum"></param>
        /// <param name="tRows"></param>
        /// <param name="tCols"></param>
        /// <param name="_offset"></param>
        public void UpdateMesh(int[] gridInfo,int raw, int colum, int tRows, int tCols,float _offset)
        {
            // Each record is span (5) ints: cell x, cell y, texture row, texture column, alpha.
            // For example, raw=2 and colum=3 need 6 records, which is 30 ints.
            if (gridInfo.Length == 0 || gridInfo.Length % span != 0 || colum <= 0 || raw <= 0 || tRows <= 0 || tCols <= 0)
            {
                ZLogger.Error("请检查数据是否为空，行列是否大于0");
                return;
            }

            _maxGridX = raw;
            _maxGridY = colum;
            // UV cell size: with tRows=4 and tCols=2, each cell spans 0.25 of the texture height
            // and 0.5 of its width.
            _rawOffset = 1.0f / tRows;
            _colOffset = 1.0f / tCols;
            _textureOffset = _offset;

            _gridList.Clear();

            for (int i =0;i<gridInfo.Length/span;i++)// span:设定参数的总数
            {
                GridInfo _grid = new GridInfo();
                _grid.x = gridInfo[i * span];
                _grid.y = gridInfo[i * span + 1];
                _grid._r = gridInfo[i * span + 2];
                _grid._c = gridInfo[i * span + 3];
                _grid._a = gridInfo[i * span + 4];
                _gridList.Add(_grid);
            }

            // At this point the list and layout fields are already replaced. On a mismatch the
            // vertices are not marked dirty, so the mesh is rebuilt from these values only on the
            // next rebuild from another cause.
            if(_gridList.Count!= _maxGridX*_maxGridY)
            {
                ZLogger.Error("数据不等于行列乘积");
                return;
            }

            this.SetVerticesDirty();
        }

        /// <summary>
        /// 贴图(白色纹理)
        /// </summary>
        public override Texture mainTexture
        {
            get
            {
                // Returns the built-in white texture as the main texture bound for this graphic.
                return s_WhiteTexture;
            }

        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            GenerateNormalVertices(toFill);
        }

        /// <summary>
        /// 生成顶点网格
        /// </summary>
        /// <param name="vh"></param>
        protected virtual void GenerateNormalVertices(VertexHelper vh)
        {
            vh.Clear();
            Rect r = GetPixelAdjustedRect();
            var v = new Vector4(r.x, r.y, r.x + r.width, r.y + r.height);
            var x = v.x;
            var y = v.y;
            // The rect is split into _maxGridX columns and _maxGridY rows. For example, a 200x300
            // rect with raw=2 and colum=3 gives 100x100 cells, and record (1,2) is drawn at the
            // rect's left plus 100 and bottom plus 200.
            var wPerGrid = r.width / _maxGridX;
            var hPerGrid = r.height / _maxGridY;

            for (int idx=0,max = _gridList.Count;idx< max;++idx)
            {
                GridInfo _grid = _gridList[idx];
                // Records outside the layout are skipped instead of drawn outside the rect.
                if (_grid.x < _maxGridX && _grid.x >=0 && _grid.y < _maxGridY && _grid.y>=0)
                {
                   List<Vector2> _uvList =  GetUVList(_grid._r, _grid._c, _textureOffset);
                   AddQuad(vh, x + _grid.x * wPerGrid, y + _grid.y * hPerGrid, wPerGrid, hPerGrid, _uvList,_grid._a);
                }

            }
        }

        private List<Vector2> GetUVList(int raw,int col, float offset)
        {
            List<Vector2> _uvList = new List<Vector2>();

            // Row and column are 1-based. With tCols=4, col=2 and offset=0.01, u runs from 0.26 to
            // 0.49, an inset of offset on both sides of the 0.25 to 0.5 cell. The four points go
            // bottom-left, top-left, top-right, bottom-right, the same order AddQuad uses for
            // vertices.
            Vector2 _v0 = new Vector2(col * _colOffset + (0- _colOffset)+ offset, raw * _rawOffset + (0 - _rawOffset) + offset);
            _uvList.Add(_v0);

            Vector2 _v1 = new Vector2(col * _colOffset + (0 - _colOffset)+ offset, raw * _rawOffset - offset);
            _uvList.Add(_v1);

            Vector2 _v2 = new Vector2(col * _colOffset - offset, raw * _rawOffset - offset);
            _uvList.Add(_v2);

            Vector2 _v3 = new Vector2(col * _colOffset - offset, raw * _rawOffset + (0 - _rawOffset) + offset);
            _uvList.Add(_v3);

            return _uvList;
        }

        /// <summary>
        /// 添加一个四边形
        /// </summary>
        /// <param name="vh"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <param name="gridWidth"></param>
        /// <param name="gridHeight"></param>
        protected void AddQuad(VertexHelper vh, float startX, float startY, float gridWidth, float gridHeight,List<Vector2> uvList,int _alpha)
        {
            // The int alpha is used directly as the color's alpha, so 0 is fully transparent and 1
            // or more is fully opaque.
            Color _color = new Color(1, 1, 1, _alpha);

            vh.AddVert(new Vector3(startX , startY ), _color, uvList[0]);
            vh.AddVert(new Vector3(startX , startY + gridHeight ), _color, uvList[1]);
            vh.AddVert(new Vector3(startX + gridWidth , startY + gridHeight ), _color, uvList[2]);
            vh.AddVert(new Vector3(startX + gridWidth , startY ), _color, uvList[3]);

            // The two triangles (0,1,2) and (2,3,0), counted from the four vertices just added,
            // cover the quad.
            vh.AddTriangle(vh.currentVertCount - 4, vh.currentVertCount - 3, vh.currentVertCount - 2);
            vh.AddTriangle(vh.currentVertCount - 2, vh.currentVertCount - 1, vh.currentVertCount - 4);
        }

        private struct GridInfo
        {
            public int x;// 当前渲染的第几个grid的x
            public int y;// 当前渲染的第几个grid的y
            public int _r; // 要绘制的贴图第几行
            public int _c;// 贴图的第几列
            public int _a;// 绘制的alpha
        }

        private int span = 5;// 设置参数的总数
    }
}
