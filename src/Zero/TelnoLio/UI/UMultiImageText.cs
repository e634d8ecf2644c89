/*
 * Renders a markup string on a Unity Text with inline sprite images, animated faces, colored spans
 * and clickable links, and does its own line wrapping with an optional line limit that ends in an
 * ellipsis. setMsg first rewrites backslash-prefixed anchor tags into link markers. SplitContent
 * then tokenizes the string with regexStr, and AnalyzeContent turns the tokens into segments
 * through GeneratorShowContent while a stack tracks open spans. JoinShowContent concatenates the
 * segments into rich text, reserves room for each image with transparent '|' characters and
 * records character offsets. After the Text is set, a freshly populated TextGenerator supplies
 * per-character vertices, which are used to place pooled image objects and invisible link hit
 * areas. The static color and image tables must be filled from Lua before use, Update must be
 * called every frame for faces to animate, and calcSize measures a simplified version without
 * creating objects.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Zero.Plugins.Utils;
using Zero.TelnoLio.Base;

namespace Zero.TelnoLio.UI
{
    public class UMultiImageText
    {
        #region 字段 
        private GameObject gameObject;
        private Text textComponent;
        /// <summary>
        /// Markup after the link rewrite; kept so UpdateCanvasScale can lay the same message out
        /// again.
        /// </summary>
        private string content;
        /// <summary>
        /// Rich-text string actually assigned to the Text. Image and link offsets are character
        /// indices into it, and the vertex lookups multiply those indices by four.
        /// </summary>
        private string realShowContent;
        /// <summary>
        /// Called by OnClickLinkImg with the link payload (the text after '=' in a link marker) and
        /// the clicked hit-area object.
        /// </summary>
        public VoidStringDelegate onClickLink;

        #region 表情相关
        /// <summary>
        /// Maximum number of visual lines, where 0 means no limit. When the count is reached, the
        /// last line is cut and ends in '...'.
        /// </summary>
        private int userLineCount = 0;
        /// <summary>
        /// Available line width in the units TextGenerator.GetPreferredWidth returns; every width
        /// measured during wrapping is compared against it.
        /// </summary>
        private float textShowWidth = 0f;
        /// <summary>
        /// Pool of objects for images and animated faces. Inactive entries stay in the list and are
        /// handed out again by GetImageGameObject.
        /// </summary>
        private List<ImageItem> normalImageList = new List<ImageItem>();
        /// <summary>
        /// Link ranges found in one layout, each holding the hit-area objects later created for it.
        /// </summary>
        private List<LinkItem> linkList = new List<LinkItem>();
        /// <summary>
        /// Pool of invisible clickable objects that cover link text; reused by GetLinkImageItem.
        /// </summary>
        private List<ImageItem> linkEventImageList = new List<ImageItem>();
        /// <summary>
        /// Scratch record that JoinShowContent fills between a link's begin and end segments before
        /// InsertLinkEventData stores it.
        /// </summary>
        private LinkItem currentLink = new LinkItem();
        /// <summary>
        /// Tokens from SplitContent. itemType 0 is plain text between markers and 1 is a marker,
        /// with key holding the marker's first non-empty capture group.
        /// </summary>
        private List<MatchItem> matchList = new List<MatchItem>();
        /// <summary>
        /// Ordered output segments built by GeneratorShowContent. JoinShowContent concatenates
        /// them, and their types decide where images and link ranges go.
        /// </summary>
        private List<SubContentItem> subStringList = new List<SubContentItem>();
        /// <summary>
        /// Open color and link spans. Each '#n' pops one, and AnalyzeContent closes whatever is
        /// still open at the end.
        /// </summary>
        private Stack<SubContentItem> analyzeStack = new Stack<SubContentItem>();
        /// <summary>
        /// Used to measure and cut strings by text elements, so wrapping never splits a surrogate
        /// pair or a combining sequence.
        /// </summary>
        private StringInfo si = new StringInfo();
        /// <summary>
        /// Text already placed on the current visual line; it is measured as a prefix to decide
        /// whether the next piece still fits.
        /// </summary>
        private string currentLine = "";
        /// <summary>
        /// Static and shared by every instance. Maps the digits of an image marker to a sprite name
        /// in COMMON_ATLAS and is filled by InitFaceValue.
        /// </summary>
        private static Dictionary<string, string> imageKeyValue = new Dictionary<string, string>();
        /// <summary>
        /// Static and shared. Maps color markers, plus the C_S_P, C_S_E and '#n' entries that
        /// GetFormatColorString reads, to rich-text fragments; filled by InitColorValue.
        /// </summary>
        private static Dictionary<string, string> colorKeyValue = new Dictionary<string, string>();
        /// <summary>
        /// Atlas for animated faces. The first frame is looked up as the face number followed by
        /// '0001'.
        /// </summary>
        private static string FACEICON_ATLAS = UIImageAnimationFace.faceAtlasName;
        private static string COMMON_ATLAS = "Global_Common";
        /// <summary>
        /// Opens a fully transparent color span. The '|' placeholders that reserve an image's width
        /// are wrapped in it, so only the image object shows.
        /// </summary>
        private static string COLOR_ALPHA = "<color='#ffffff00'>";
        private static string COLOR_END = "</color>";
        /// <summary>
        /// Alternatives are tried left to right at each position: runs of '##' (escaped '#'), a
        /// newline, '#r' or '#n', '#' plus 1 to 3 digits plus '#n' (group 2), '#' plus three digits
        /// (group 3), one or two capitals with '=' payload '#n' (group 4, a link), and one or two
        /// capitals alone (group 5, a color). Because of this order, '#110#n' is taken by the image
        /// form before the three-digit form.
        /// </summary>
        private static string regexStr = "(##)+|\n|#[rn]|#([0-9]{1,3})#n|#([0-9]{3})|#[A-Z]{1,2}=(.+?)#n|#([A-Z]{1,2})";
        /// <summary>
        /// Width of one '|' in local units, set by InitVariable; image space is reserved in whole
        /// multiples of it.
        /// </summary>
        private float spacePixelWidth = 3f;
        /// <summary>
        /// Height of one text line in local units, set by InitVariable; every image and face is
        /// scaled to it.
        /// </summary>
        private float textPixelHeight = 18;
        /// <summary>
        /// Visual lines started so far in this layout, compared against userLineCount.
        /// </summary>
        private int showLineCounter = 0;
        /// <summary>
        /// During analysis this is the Text's cached generator, used for measuring. setMsg replaces
        /// it with a freshly populated generator whose vertices give character positions.
        /// </summary>
        private TextGenerator textGenerator;
        private TextGenerationSettings generatorSetting;
        /// <summary>
        /// Width of '...' in generator units. This space is reserved when the last allowed line is
        /// truncated.
        /// </summary>
        private float ellipsisWidth = 15;
        #endregion
        #endregion

        #region 方法
        /// <summary>
        /// Requires a Text on the object. Without one it logs and returns, and setMsg and calcSize
        /// then do nothing.
        /// </summary>
        public UMultiImageText(GameObject _go)
        {
            gameObject = _go;
            textComponent = gameObject.GetComponent<Text>();
            if (textComponent == null)
            {
                ZLogger.Error(" UMultiImageText  textComponent is null!");
                return;
            }

            textComponent.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
            textComponent.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
            textComponent.rectTransform.pivot = new Vector2(0f, 1f);
            // Overflow on both axes means Unity neither wraps nor clips. The line breaks come from
            // SplitAppendStr and AppendImageStr, and CreateLinkEventImage relies on them being
            // real '\n' characters.
            textComponent.horizontalOverflow = HorizontalWrapMode.Overflow;
            textComponent.verticalOverflow = VerticalWrapMode.Overflow;
            textComponent.alignment = TextAnchor.UpperLeft;
            textComponent.resizeTextForBestFit = false;
            // Rich text must be enabled for the color spans built during analysis to take effect.
            textComponent.supportRichText = true;

            // A resize changes the scale that the measurements depend on, so layout is redone.
            // OnDestroy removes this callback.
            ScreenResizeHelper.AddCallback(UpdateCanvasScale);
        }

         /// <summary>
         /// Replaces the shared image table with the Lua table's string pairs. It must run before
         /// any text with image markers is laid out, because CreateNormalImage indexes the table
         /// directly.
         /// </summary>
         public static void InitFaceValue(XLua.LuaTable imageDic)
        {
            imageKeyValue.Clear();
            imageDic.ForEach<string, string>((key, value) =>
            {
                imageKeyValue.Add(key, value);
            }
            );
        }

        /// <summary>
        /// Replaces the shared color table. GetFormatColorString indexes it directly, so C_S_P,
        /// C_S_E and every flag used in text must be present.
        /// </summary>
        public static void InitColorValue(XLua.LuaTable colorDic)
        {
            colorKeyValue.Clear();
            colorDic.ForEach<string, string>((key, value) =>
            {
                colorKeyValue.Add(key, value);
            }
            );
        }

        /// <summary>
        /// A null or empty flag yields an empty string, and '#n' returns its own entry unwrapped.
        /// Any other flag returns its entry between the C_S_P and C_S_E entries, and a missing key
        /// throws KeyNotFoundException.
        /// </summary>
        private static string GetFormatColorString(string flag)
        {
            if (flag == null || flag == string.Empty)
            {
                return "";
            }

            if (flag == "#n")
            { 
                return colorKeyValue[flag];
            }

            return colorKeyValue["C_S_P"]+ colorKeyValue[flag] + colorKeyValue["C_S_E"];
        }

        /// <summary>
        /// Runs on screen resize and lays out the stored content again, so wrapping, sizes and
        /// image positions match the new scale.
        /// </summary>
        private void UpdateCanvasScale()
        {
            if (textComponent != null && content != null)
            {
                setMsg(content);
            }
        }

        /// <summary>
        /// Drops the click callback and unregisters the resize callback added in the constructor;
        /// pooled objects stay as children.
        /// </summary>
        public void OnDestroy()
        {
            onClickLink = null;
            ScreenResizeHelper.RemoveCallback(UpdateCanvasScale);
        }

        /// <summary>
        /// Must be called every frame for animated faces to advance. Only active entries with an
        /// animation are ticked, and clearData clears ani whenever it hides an entry.
        /// </summary>
        public void Update()
        {

            IEnumerator<ImageItem> it = normalImageList.GetEnumerator();
            while (it.MoveNext())
            {
                if (it.Current.active && it.Current.ani != null)
                    it.Current.ani.Update();
            }
        }

        #region 设置Text属性

        //高
        public float preferredHeight
        {
            get
            {
                float height = 0f;
                if (textComponent != null)
                    height = textComponent.preferredHeight;
                return height;

            }
        }

        //宽
        public float preferredWidth
        {
            get
            {
                float width = 0f;
                if (textComponent != null)
                    width = textComponent.preferredWidth;
                return width;
            }
        }

        public int fontSize
        {
            set
            {
                textComponent.fontSize = value;
            }

            get
            {
                return textComponent.fontSize;
            }
        }
      
        /// <summary>
        /// Reads the generator left by the last setMsg or calcSize. After setMsg, that is the
        /// generator populated with realShowContent.
        /// </summary>
        public int lineCount
        {
            get
            {
                return textGenerator.lines.Count;
            }
        }

        public void setAlignment(TextAnchor alignment)
        {
            textComponent.alignment = alignment;
        }

        public void setAlpha(float alpha)
        {
            textComponent.color = new Color(textComponent.color.r, textComponent.color.g, textComponent.color.b, alpha);
        }

        public UnityEngine.Color Color
        {
            set
            {
                textComponent.color = value;
            }

            get
            {
                return textComponent.color;
            }
        }

        //字体样式
        public FontStyle fontStyle
        {
            set
            {
                textComponent.fontStyle = value;
            }

            get
            {
                return textComponent.fontStyle;
            }
        }
        #endregion

        /// <summary>
        /// 设置限制行数
        /// </summary>            
        public void setDefindLineCount(int count)
        {
            // Takes effect on the next setMsg or calcSize; 0 means no limit.
            userLineCount = count;
        }

        public void resetDefindLineCount() 
        {
            userLineCount = 0;
        }

        /// <summary>
        /// Runs the same pipeline as setMsg but with the simplified analysis: markers become plain
        /// text, links become bracketed text and images become visible '|' placeholders, with no
        /// color tags and no image or link objects. It still assigns the result to the Text and
        /// fits the height, so the component afterwards shows that simplified text.
        /// </summary>
        public Vector2 calcSize(string msg)
        {
            Vector2 size = Vector2.zero;
            if (textComponent == null)
                return size;
            // Hides pooled objects and empties the per-layout lists first, so even an empty
            // message removes old images.
            clearData();
            if (string.IsNullOrEmpty(msg))
            {
                textComponent.text = "";

                ResetTextSize();                
                size = new Vector2(textComponent.preferredWidth, textComponent.preferredHeight);
                return size;
            }
            InitVariable();
            // Turns '\<a=payload>label</a>' (with a literal backslash) into '#L=payload#nlabel#n',
            // so links go through the same marker path as color spans.
            content = Regex.Replace(msg, @"\\<a=?(.*?)>(.*?)</a>", OnMatchSpecialLinkKey);
            SplitContent();
            // true selects SimpleAnalyzeSpecial and skips closing spans left open at the end.
            AnalyzeContent(true);
            JoinShowContent();
            textComponent.text = realShowContent;
            ResetTextSize();
            size = new Vector2(textComponent.preferredWidth, textComponent.preferredHeight);
            return size;
                
        }

        /// <summary>
        /// 设文本内容
        /// </summary>        
        public void setMsg(string msg)
        {
            if (textComponent == null)
                return;
            clearData();
            if (string.IsNullOrEmpty(msg))
            {
                textComponent.text = "";

                ResetTextSize();
                return;
            }

            // Measures line width, line height and placeholder width from the current rect and
            // font before any wrapping decision.
            InitVariable();
            content = Regex.Replace(msg, @"\\<a=?(.*?)>(.*?)</a>", OnMatchSpecialLinkKey);

            SplitContent();

            AnalyzeContent();
                        
            JoinShowContent();
                        
            textComponent.text = realShowContent;

            // The Text's height is fitted first, and the generation settings are then read from
            // the resized rect.
            ResetTextSize();
            generatorSetting = textComponent.GetGenerationSettings(textComponent.rectTransform.sizeDelta);

            // A new generator is populated with the final string because its per-character
            // vertices drive ResetImagePosition and CreateLinkEventImage. Their recorded indices
            // refer to this same string.
            textGenerator = new TextGenerator();
            textGenerator.Populate(realShowContent, generatorSetting);
                        
            // Must follow JoinShowContent and Populate: the image objects are taken from the pool
            // in JoinShowContent and only positioned here.
            ResetImagePosition();
                        
            CreateLinkEventImage();
                    

        }
        #endregion

        #region 内部方法

#region 分析数据
        /// <summary>
        /// Builds the replacement for the link rewrite. For example, '\&lt;a=shop&gt;Buy&lt;/a&gt;'
        /// gives '#L=shop#nBuy#n': the first '#n' ends the link marker and the second closes the
        /// span.
        /// </summary>
        private string OnMatchSpecialLinkKey(Match match)
        {
            return "#L=" + match.Groups[1].Value + "#n" + match.Groups[2].Value + "#n";
        }

        /// <summary>
        /// Resets all per-layout state. Pooled objects are only deactivated and kept in their lists
        /// for reuse, and each changed entry is written back at its index.
        /// </summary>
        private void clearData()
        {
            showLineCounter = 0;
            realShowContent = "";
            currentLine = "";
            matchList.Clear();
            subStringList.Clear();
            analyzeStack.Clear();
            linkList.Clear();

            for (int i = 0; i < normalImageList.Count; i++)
            {
                ImageItem item = normalImageList[i];
                if (item.active)
                {
                    // Clearing the animation stops Update from ticking a hidden face.
                    item.ani = null;
                    item.active = false;
                    item.image.SetActive(false);
                    normalImageList[i] = item;
                }
            }

            for (int i = 0; i < linkEventImageList.Count; i++)
            {
                ImageItem item = linkEventImageList[i];
                if (item.active)
                {
                    item.active = false;
                    item.image.SetActive(false);
                    linkEventImageList[i] = item;
                }
            }
        }

        private void InitVariable()
        {
            textShowWidth = textComponent.rectTransform.rect.width * textComponent.pixelsPerUnit;
            // A rect narrower than one font size, for example zero width before layout, falls back
            // to 160 so wrapping still has room.
            textShowWidth = textShowWidth < textComponent.fontSize ? 160 : textShowWidth;
            textGenerator = textComponent.cachedTextGenerator;
            generatorSetting = textComponent.GetGenerationSettings(textComponent.rectTransform.sizeDelta);
            // Stays in generator units, unlike the two values below, because it is compared with
            // other GetPreferredWidth results.
            ellipsisWidth = textGenerator.GetPreferredWidth("...", generatorSetting);
                        
            // The first measurement spans two lines and the second one line. Their difference,
            // converted to local units, is one line's height.
            float oneLineTextHeight = textGenerator.GetPreferredHeight("|\n|", generatorSetting) / textComponent.pixelsPerUnit;
            float twoLineTextHeight = textGenerator.GetPreferredHeight("|", generatorSetting) / textComponent.pixelsPerUnit;

            textPixelHeight = oneLineTextHeight - twoLineTextHeight;
            // Width of a single '|', the placeholder character that reserves image space.
            spacePixelWidth = textGenerator.GetPreferredWidth("|", generatorSetting) / textComponent.pixelsPerUnit;
        }

        /// <summary>
        /// Cuts content into text and marker tokens in order. For example, 'Hi#R red#n' gives 'Hi',
        /// '#R' with key 'R', ' red', and '#n' with no key.
        /// </summary>
        private void SplitContent()
        {
            if (string.IsNullOrEmpty(content))
                return;
                        
            Match match = Regex.Match(content, regexStr);
            int lastStartIndex = 0;
            int index = 0;
            // With no marker at all, the whole content becomes one text token, and the trailing
            // check below adds nothing because lastStartIndex equals the length.
            if (!match.Success)
            {
                MatchItem items = new MatchItem();
                items.itemType = 0;
                items.value = content;
                matchList.Add(items);
                lastStartIndex = content.Length;
            }         
                        
            while (match.Success)
            {                
                index = match.Index;
                if (index > lastStartIndex)
                {
                    MatchItem items = new MatchItem();
                    items.itemType = 0;
                    items.value = content.Substring(lastStartIndex, index - lastStartIndex);
                    matchList.Add(items);                    
                }
                MatchItem match_item = new MatchItem();
                match_item.itemType = 1;
                // Only one alternative takes part in a match, so its first non-empty group is the
                // captured part: digits for images and faces, the payload for links, letters for
                // colors, '##' for escapes.
                for (int x = 1; x < match.Groups.Count; x++)
                {
                    if (!match.Groups[x].Value.Equals(""))
                    {
                        match_item.key = match.Groups[x].Value;
                        break;
                    }
                }

                match_item.value = match.Value;                
                matchList.Add(match_item);
                                
                lastStartIndex = match.Index + match.Length;
                match = match.NextMatch();
            }

            // Adds any text after the last marker.
            if (lastStartIndex <= content.Length - 1)
            {
                MatchItem items = new MatchItem();
                items.itemType = 0;
                items.value = content.Substring(lastStartIndex, content.Length - lastStartIndex);
                matchList.Add(items);                
            }
        }

        /// <summary>
        /// Same token walk as AnalyzeContent, stopping once the line limit is reached, but spans
        /// left open at the end are not closed.
        /// </summary>
        private void SimpleAnalyzeContent(bool simple = false)
        {
            if (string.IsNullOrEmpty(content))
                return;

            MatchItem item;
            for (int x = 0; x < matchList.Count; x++)
            {
                if (userLineCount != 0 && showLineCounter == userLineCount)
                    return;

                item = matchList[x];

                if (item.itemType == 0)
                {
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                    continue;
                }

                if (Regex.Match(item.value, "(##)+").Success)
                {
                    GeneratorShowContent(item.value.Replace("##", "#"), UMultContentType.Normal);
                    continue;
                }

                if (item.value.Equals("#r"))
                {
                    GeneratorShowContent("\n", UMultContentType.NewLine);
                    continue;
                }

                if (item.value.Equals("\n"))
                {
                    GeneratorShowContent("\n", UMultContentType.NewLine);
                    continue;
                }

                if (simple)
                    SimpleAnalyzeSpecial(item);
                else
                    AnalyzeSpecial(item);
            } 
        }

        /// <summary>
        /// Plain-text counterpart of AnalyzeSpecial for measuring: it only produces Normal
        /// segments. The stack still tracks open spans so that a closing '#n' can emit ']' for a
        /// link.
        /// </summary>
        private void SimpleAnalyzeSpecial(MatchItem item)
        {
            if (item.value.Equals("#n"))
            {
                if (analyzeStack.Count == 0)
                    GeneratorShowContent("#n", UMultContentType.Normal);
                else
                {
                    if (analyzeStack.Pop().itemType == UMultContentType.LinkBegin)
                    {
                        GeneratorShowContent("]", UMultContentType.Normal);
                    }
                } 
                return;
            }            

            // Tested before the capital-letter pattern, which would also match the '#L' at the
            // start of a link.
            if (Regex.Match(item.value, "#L=.+?#n").Success)
            {
                GeneratorShowContent("[", UMultContentType.Normal);
                SubContentItem subitem = new SubContentItem();
                subitem.itemType = UMultContentType.LinkBegin;
                analyzeStack.Push(subitem);
                return;
            }

            if (Regex.Match(item.value, "#[A-Z]{1,2}").Success)
            {
                // Same one-letter fallback as DealWithColorSymbol, but no color tag is emitted.
                string colorKey = item.value.Substring(0, 2);                
                if (colorKeyValue.ContainsKey(item.value) || colorKeyValue.ContainsKey(colorKey))
                {
                    SubContentItem subitem = new SubContentItem();
                    subitem.itemType = UMultContentType.Color;
                    analyzeStack.Push(subitem);

                    if (!colorKeyValue.ContainsKey(item.value))
                    {
                        GeneratorShowContent(item.value.Substring(2, 1), UMultContentType.Normal);
                    }
                }
                else
                {
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                }

                return;
            }
                        
            // Tested before the three-digit pattern, which would also match its first part. Known
            // image keys become '|' placeholders as plain text, and unknown keys or missing
            // sprites leave the marker as written, with no fallback to faces.
            if (Regex.Match(item.value, "#[0-9]{1,3}#n").Success)
            {                
                string appendStr = imageKeyValue.ContainsKey(item.key) ? GetImageWidth(item.key, UMultContentType.Image) : string.Empty;
                if (appendStr == string.Empty)
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                else
                    GeneratorShowContent(appendStr, UMultContentType.Normal);
                return;                                
            }

            if (Regex.Match(item.value, "#[0-9]{3}").Success)
            {
                string appendStr = GetImageWidth(item.key, UMultContentType.Animation);
                if (appendStr == string.Empty)
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                else
                    GeneratorShowContent(appendStr, UMultContentType.Normal);
            }            
        }

        /// <summary>
        /// Sends a marker token to the handler that emits rich-text segments. The link and
        /// '#digits#n' forms are tested before the patterns that would also match their start.
        /// </summary>
        private void AnalyzeSpecial(MatchItem item)
        {
            if (item.value.Equals("#n"))
            {
                DealWithEndSymbol(item);
                return;
            }

            if (Regex.Match(item.value, "#[A-Z]{1,2}=.+?#n").Success)
            {                
                // When any span is open, one closing tag is emitted before the link's own color
                // starts. DealWithEndSymbol reopens the enclosing color when the link ends.
                if(analyzeStack.Count > 0)
                    GeneratorShowContent(COLOR_END, UMultContentType.Color);

                // Splitting on '=payload#n' leaves the marker letters in arr[0]; for example,
                // '#L=shop#n' gives '#L'. Those letters pick the link color, and the payload is
                // already in item.key.
                string[] arr = Regex.Split(item.value, "=.+?#n");
                if(arr != null && arr[0] != null && colorKeyValue.ContainsKey(arr[0]))
                {
                    string colorString = GetFormatColorString(arr[0]);
                    
                    // The color opener is stored as LinkBegin carrying the payload, so
                    // JoinShowContent knows where the link text starts. The '[' that follows is
                    // the first character of that range.
                    SubContentItem subitem = GeneratorShowContent(colorString, UMultContentType.LinkBegin, item.key);

                    GeneratorShowContent("[", UMultContentType.Normal);                    

                    analyzeStack.Push(subitem);
                }
                else
                {
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                }
                
                return;
            }

            if (Regex.Match(item.value, "#[A-Z]{1,2}").Success)
            {
                DealWithColorSymbol(item);
                return;
            }

            if (Regex.Match(item.value, "#[0-9]{1,3}#n").Success)
            {
                DealWithNormalImage(item);
                return;
            }

            if (Regex.Match(item.value, "#[0-9]{3}").Success)
            {                
                DealWithAnimationFace(item);
            }
        }      

        /// <summary>
        /// Walks the tokens in order. Text, '##' escapes and line breaks are handled here, and
        /// other markers go to AnalyzeSpecial or, for measuring, SimpleAnalyzeSpecial.
        /// </summary>
        private void AnalyzeContent(bool simple = false)
        {
            if (string.IsNullOrEmpty(content))
                return;

            MatchItem item;
            for (int x = 0; x < matchList.Count; x++)
            {
                // Wrapping and line breaks raise showLineCounter. Once it equals the limit, the
                // rest of the message is dropped.
                if (userLineCount != 0 && showLineCounter == userLineCount)
                {
                    break;
                }

                item = matchList[x];

                if (item.itemType == 0)
                {
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                    continue;
                }

                // Each '##' becomes one '#', so '####' yields '##'.
                if (Regex.Match(item.value, "(##)+").Success)
                {
                    GeneratorShowContent(item.value.Replace("##", "#"), UMultContentType.Normal);
                    continue;
                }

                // Both '#r' and a real newline start a new line and count toward the limit.
                if (item.value.Equals("#r"))
                {
                    GeneratorShowContent("\n", UMultContentType.NewLine);
                    continue;
                }

                if (item.value.Equals("\n"))
                {
                    GeneratorShowContent("\n", UMultContentType.NewLine);
                    continue;
                }

                if (simple)
                    SimpleAnalyzeSpecial(item);
                else
                    AnalyzeSpecial(item);
            } 

            // Closes every span still open so the tags stay balanced. Closing a link reopens the
            // color beneath it, and the next pop closes that color again.
            if (!simple)
            {
                while (analyzeStack.Count > 0)
                {
                    SubContentItem subitem = analyzeStack.Pop();
                    if (subitem.itemType == UMultContentType.Color)
                        GeneratorShowContent(COLOR_END, UMultContentType.Color);
                    else if (subitem.itemType == UMultContentType.LinkBegin)
                    {
                        GeneratorShowContent(COLOR_END, UMultContentType.LinkEnd);
                        if (analyzeStack.Count > 0)
                            GeneratorShowContent(analyzeStack.Peek().value, UMultContentType.Color);
                    }
                }
            }
        }
        //处理＃n结束符
        private void DealWithEndSymbol(MatchItem item)
        {
            // A '#n' with nothing open is ordinary text.
            if (analyzeStack.Count == 0)
            {
                GeneratorShowContent("#n", UMultContentType.Normal);
                return;
            }

            SubContentItem subitem = analyzeStack.Pop();

            // If the last segment is the span's own opener, nothing was written inside the span,
            // so the opener is removed instead of emitting an empty span; '#R#n' leaves no tags.
            SubContentItem lastItem = subStringList[subStringList.Count - 1];
            if ((lastItem.itemType == UMultContentType.Color && lastItem.value != COLOR_END) || lastItem.itemType == UMultContentType.LinkBegin)
            {
                subStringList.RemoveAt(subStringList.Count - 1);
                return;
            }

            if (subitem.itemType == UMultContentType.Color)
                GeneratorShowContent(COLOR_END, UMultContentType.Color);
            else if (subitem.itemType == UMultContentType.LinkBegin)
            {
                // A link ends with ']' and then its closing tag, typed LinkEnd so that
                // JoinShowContent records the end after the ']'. The enclosing color is reopened
                // because it was closed when the link began.
                GeneratorShowContent("]", UMultContentType.Normal);
                GeneratorShowContent(COLOR_END, UMultContentType.LinkEnd);
                if (analyzeStack.Count > 0)
                    GeneratorShowContent(analyzeStack.Peek().value, UMultContentType.Color);

            }
        }
        //处理#167这种表情图片 添加变色表情到此文本显示区域
        private void DealWithAnimationFace(MatchItem item)
        {
           
            // A face without a first-frame sprite leaves the marker as text. Otherwise its
            // placeholder is wrapped in a transparent span and stored as Animation with the face
            // number.
            string appendStr = GetImageWidth(item.key, UMultContentType.Animation);            
            if (appendStr == string.Empty)
                GeneratorShowContent(item.value, UMultContentType.Normal);
            else
            {
                GeneratorShowContent(COLOR_ALPHA, UMultContentType.Color);
                SubContentItem sitem = GeneratorShowContent(appendStr, UMultContentType.Animation, item.key);
                // An empty value means the line limit dropped the face after AdjustLineLimit ran,
                // so the transparent opener just added is removed. It is the last entry, or the
                // one before it when AdjustLineLimit appended '...'.
                if (string.IsNullOrEmpty(sitem.value))
                {
                    subStringList.RemoveAt(subStringList[subStringList.Count - 1].value == COLOR_ALPHA ? subStringList.Count - 1 : subStringList.Count - 2);
                }
                else
                    GeneratorShowContent(COLOR_END, UMultContentType.Color);
            }
        }

        //处理#110#n这种表情图片 添加变色表情到此文本显示区域
        private void DealWithNormalImage(MatchItem item)
        {
            // Known image keys are handled like faces, using the Image type and the sprite name
            // from imageKeyValue.
            if (imageKeyValue.ContainsKey(item.key))
            {
                string appendStr = GetImageWidth(item.key, UMultContentType.Image);

                if (appendStr == string.Empty)
                    GeneratorShowContent(item.value, UMultContentType.Normal);
                else
                {
                    GeneratorShowContent(COLOR_ALPHA, UMultContentType.Color);
                    SubContentItem sitem = GeneratorShowContent(appendStr, UMultContentType.Image, item.key);
                    if (string.IsNullOrEmpty(sitem.value))
                        subStringList.RemoveAt(subStringList[subStringList.Count - 1].value == COLOR_ALPHA ? subStringList.Count - 1 : subStringList.Count - 2);
                    else
                        GeneratorShowContent(COLOR_END, UMultContentType.Color);
                }
                return;
            }

            // An unknown key of exactly three digits falls back to an animated face, and the
            // trailing '#n' is then emitted as text. For example, '#167#n' not in the table gives
            // face 167 followed by '#n'.
            Match match = Regex.Match(item.value, "#([0-9]{3})");
            if (match.Success)
            {
                MatchItem animationItem = new MatchItem();
                animationItem.itemType = 1;
                animationItem.key = match.Groups[1].Value;
                animationItem.value = match.Value;                
                DealWithAnimationFace(animationItem);                
                GeneratorShowContent(item.value.Substring(match.Length), UMultContentType.Normal);
            }
            else
                GeneratorShowContent(item.value, UMultContentType.Normal);
        }

        //处理颜色符号
        private void DealWithColorSymbol(MatchItem item)
        {
            // The regex takes up to two capitals, which can swallow a real letter. The full marker
            // is tried first and then its first two characters. For example, with '#RHi' the match
            // is '#RH'; if only '#R' is known, its color opens and 'H' is output, so 'Hi' appears
            // colored. Substring(2,1) is reached only for three-character markers, since a
            // two-character marker equals colorKey.
            string colorKey = item.value.Substring(0, 2);
            if (colorKeyValue.ContainsKey(item.value) || colorKeyValue.ContainsKey(colorKey))
            {
                string colorString = colorKeyValue.ContainsKey(item.value) ? GetFormatColorString(item.value) : GetFormatColorString(colorKey);
                
                // The opener is pushed so DealWithEndSymbol and the final flush know a color span
                // is open and can reopen it from its value after a link.
                SubContentItem subitem = GeneratorShowContent(colorString, UMultContentType.Color);
                analyzeStack.Push(subitem);

                if (!colorKeyValue.ContainsKey(item.value))
                {
                    GeneratorShowContent(item.value.Substring(2, 1), UMultContentType.Normal);
                }
            }
            else
            {
                GeneratorShowContent(item.value, UMultContentType.Normal);
            }
        }

        private SubContentItem GeneratorShowContent(string appendStr, UMultContentType contentType, string keyValue = "")
        {
            // Appends one segment and updates line tracking: text is wrapped by SplitAppendStr and
            // images by AppendImageStr, while color and link tags take no width. Segments with an
            // empty value are not stored but still returned, which callers use to detect that the
            // line limit dropped them.
            SubContentItem item = new SubContentItem();
            item.itemType = contentType;
            item.key = keyValue;
            switch (contentType)
            {
                case UMultContentType.Normal:
                    string[] tempStrs = SplitAppendStr(appendStr, currentLine);
                    if (tempStrs != null)
                    {
                        if(tempStrs.Length == 1)
                        {
                            // The piece fits or was cut with '...', so it extends the current
                            // line.
                            currentLine += tempStrs[0];
                            item.value = tempStrs[0];
                        }
                        else
                        {
                            // The piece wrapped: the value keeps every inserted '\n', and the
                            // current line becomes the text after the last break.
                            currentLine = tempStrs[1];
                            item.value = tempStrs[0] + tempStrs[1];
                        }   
                    }
                    
                    break;
                case UMultContentType.NewLine:
                    currentLine = "";
                    item.value = appendStr;
                    // Every explicit line break counts toward userLineCount.
                    showLineCounter++;
                    break;

                case UMultContentType.Color:
                    item.value = appendStr;
                    break;

                case UMultContentType.Animation:
                case UMultContentType.Image:
                    string[] tempImgStrs = AppendImageStr(appendStr, currentLine);
                    if (tempImgStrs != null)
                    {
                        if(tempImgStrs.Length == 1)
                        {
                            currentLine += tempImgStrs[0];
                            item.value = tempImgStrs[0];
                        }
                        else
                        {
                            // A wrapped image gets a separate NewLine segment holding '\n' before
                            // it. The image entry then contains only bars, so its start index
                            // lands on the first bar. AppendImageStr has already counted the line.
                            currentLine = tempImgStrs[1];
                            item.value = tempImgStrs[1];

                            SubContentItem subitem = new SubContentItem();
                            subitem.itemType = UMultContentType.NewLine;
                            subitem.value = tempImgStrs[0];
                            subStringList.Add(subitem);
                        }
                    }
                    

                    break;
                case UMultContentType.LinkBegin:
                    item.value = appendStr;
                    break;

                case UMultContentType.LinkEnd:
                    item.value = appendStr;
                    break;
            }

            if (!string.IsNullOrEmpty(item.value))
                subStringList.Add(item);


            return item;
        }

        /// <summary>
        /// Concatenates segments into realShowContent and records character offsets. An image's
        /// start is the length before its bars, a link's start is just after its color opener (its
        /// '['), and its end is just before the closing tag.
        /// </summary>
        private void JoinShowContent()
        {
            StringBuilder contentStringBd = new StringBuilder();

            SubContentItem item;

            for (int x = 0; x < subStringList.Count; x++)
            {
                item = subStringList[x];
                switch (item.itemType)
                {
                    case UMultContentType.Image:
                        // The image object is created and sized here but only positioned after
                        // setMsg populates the generator.
                        CreateNormalImage(item.key, item.value, contentStringBd.Length);
                        contentStringBd.Append(item.value);
                        break;

                    case UMultContentType.Animation:
                        CreateAnimationImage(item.key, item.value, contentStringBd.Length);
                        contentStringBd.Append(item.value);
                        break;

                    case UMultContentType.LinkBegin:
                        contentStringBd.Append(item.value);
                        currentLink.start = contentStringBd.Length;
                        currentLink.linkString = item.key;
                        break;

                    case UMultContentType.LinkEnd:
                        currentLink.stop = contentStringBd.Length;
                        InsertLinkEventData();
                        contentStringBd.Append(item.value);
                        break;

                    default:
                        contentStringBd.Append(item.value);
                        break;
                }
            }
            realShowContent = contentStringBd.ToString();
        }

        /// <summary>
        /// Fits str onto a line that already holds extStr. It returns one element when the text
        /// fits or was truncated, two when it wrapped (the text with breaks, then the piece left on
        /// the new line), and null when the limit left no room.
        /// </summary>
        private string[] SplitAppendStr(string str, string extStr)
        {
            float strWidth = textGenerator.GetPreferredWidth(extStr + str, generatorSetting);
            if (strWidth >= textShowWidth)
            {
                si.String = str;                
                int stringNum = si.LengthInTextElements - 1;
                // Bisection for the largest prefix that fits while one more element would not.
                // Example: 30 elements 10 wide, width 100, empty prefix. The cut goes 15 (150, too
                // wide), 7 (80 with the next element, short), 11 (110), 5, 8, and ends at 10,
                // where 100 is not over and 110 is not under.
                int cutStr = si.LengthInTextElements / 2;                
                
                string subStringFirst = si.SubstringByTextElements(0, cutStr);
                string subStringSecond = si.SubstringByTextElements(cutStr, 1);
                strWidth = textGenerator.GetPreferredWidth(extStr + subStringFirst, generatorSetting);
                float subStrWidth = textGenerator.GetPreferredWidth(subStringSecond, generatorSetting);
                
                while ((strWidth > textShowWidth || strWidth + subStrWidth < textShowWidth) && cutStr > 0)
                {
                    if (strWidth < textShowWidth)
                        cutStr = (cutStr + 1 + stringNum) / 2;
                    else
                    {
                        stringNum = cutStr;
                        cutStr = (cutStr - 1) / 2;
                    }                    

                    subStringFirst = si.SubstringByTextElements(0, cutStr);
                    subStringSecond = si.SubstringByTextElements(cutStr, 1);
                    subStrWidth = textGenerator.GetPreferredWidth(subStringSecond, generatorSetting);
                    strWidth = textGenerator.GetPreferredWidth(extStr + subStringFirst, generatorSetting);
                }
                // The cut starts a new line, so it is counted before the limit check.
                showLineCounter++;
                if (userLineCount != 0 && showLineCounter == userLineCount)
                {
                    // On the last allowed line, elements are dropped until the prefix plus '...'
                    // fits.
                    while (textShowWidth < strWidth + ellipsisWidth && cutStr > 0)
                    {
                        cutStr--;                        
                        subStringFirst = si.SubstringByTextElements(0, cutStr);                        
                        strWidth = textGenerator.GetPreferredWidth(extStr + subStringFirst, generatorSetting);                        
                    }
                    // If no element of this piece fits, the ellipsis is put on earlier output
                    // instead.
                    if(cutStr == 0)
                    {
                        AdjustLineLimit();
                        return null;
                    }
                    else
                    return new string[] { subStringFirst + ".." + "."};
                }
                else
                {                    
                    // The remainder is fitted onto a fresh line by recursion, and each level adds
                    // one '\n'.
                    string[] tempStrs = SplitAppendStr(si.SubstringByTextElements(cutStr), "");
                    if (tempStrs.Length == 2)
                    {
                        return new string[] { subStringFirst + "\n" + tempStrs[0], tempStrs[1] };
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(tempStrs[0]))
                            return new string[] { subStringFirst + "\n", tempStrs[0] };
                        else
                            return new string[] { subStringFirst };
                    }                    
                }
            }

            // Fits without cutting; the caller extends the current line.
            return new string[] { str };
            
        }

        private string[] AppendImageStr(string str, string extStr)
        {
            // An image is never split. If its bars do not fit after extStr, they move whole to a
            // new line, returned as '\n' plus the bars. A width exactly equal to the limit still
            // fits, unlike text.
            float strWidth = textGenerator.GetPreferredWidth(extStr + str, generatorSetting);
            if (strWidth > textShowWidth)
            {
                showLineCounter++;
                if (userLineCount != 0 && showLineCounter == userLineCount)
                {
                    AdjustLineLimit();
                    return null;
                }
                else
                return new string[] { "\n", str };
            }
            return new string[] { str };
        }
        #endregion

        //替换最后一行超出部分
        private void AdjustLineLimit()
        {
            
            // Ends the last visible content with '...' when the line limit leaves no room. It
            // searches backward for the last text or image segment.
            SubContentItem item = new SubContentItem();
            int lastIndex = -1;
            for (int x = subStringList.Count - 1; x >= 0; x--)
            {
                item = subStringList[x];                
                if (item.itemType == UMultContentType.Normal || item.itemType == UMultContentType.Image || item.itemType == UMultContentType.Animation)
                {
                    lastIndex = x;
                    break;
                }
            }

            // A trailing image is removed together with its closing tag and its transparent
            // opener, which sits before the NewLine entry if the image wrapped. '...' is then
            // appended at the end.
            if(item.itemType == UMultContentType.Image || item.itemType == UMultContentType.Animation)
            {
                subStringList.RemoveAt(lastIndex + 1);
                subStringList.RemoveAt(lastIndex);
                if (subStringList[lastIndex - 1].itemType == UMultContentType.NewLine)
                    subStringList.RemoveAt(lastIndex - 2);
                else
                    subStringList.RemoveAt(lastIndex - 1);
                item.itemType = UMultContentType.Normal;
                item.value = "...";
                subStringList.Add(item);
            }
            else
            {
                if (!string.IsNullOrEmpty(item.value))
                {
                    // For text, the shortest suffix at least as wide as '...' is replaced by it.
                    // Example: 'abcdef' with letters 5 wide and '...' 12 wide. The suffixes 'f'
                    // (5) and 'ef' (10) are too narrow and 'def' (15) is enough, so the result is
                    // 'abc...'.
                    si.String = item.value;
                    int stringNum = si.LengthInTextElements - 1;
                    string subStringFirst = "";
                    float subStrWidth = 0;
                    for (int x = stringNum; x >= 0; x--)
                    {
                        subStringFirst = si.SubstringByTextElements(x);
                        subStrWidth = textGenerator.GetPreferredWidth(subStringFirst, generatorSetting);
                        if (subStrWidth >= ellipsisWidth)
                        {
                            item.value = si.SubstringByTextElements(0, x) + "...";
                            break;
                        }
                    }
                    subStringList.RemoveAt(lastIndex);
                    subStringList.Insert(lastIndex, item); 
                }
                
            }
        }

        //得到图片字符串宽度
        private string GetImageWidth(string imageValue, UMultContentType imgType)
        {
            // Returns the '|' placeholder that reserves an image's width. A missing sprite gives
            // an empty string, which callers treat as a reason to keep the marker as text.
            Sprite sprite = null;

            if (imgType == UMultContentType.Animation)
                sprite = USpriteMgr.Instance.GetSprite(FACEICON_ATLAS, imageValue + "0001");
            else
                sprite = USpriteMgr.Instance.GetSprite(COMMON_ATLAS, imageKeyValue[imageValue]);

            if (sprite == null)
            {
                return string.Empty;
            }

            // Sprites are scaled to one line height, keeping their aspect ratio.
            float multiple = textPixelHeight / sprite.rect.height;

            return GetSpaceByWidth(sprite.rect.width * multiple);
        }               

        //创建变色表情
        private void CreateAnimationImage(string imageValue, string replace, int index)
        {
            // Takes a pooled object, sizes it from the first frame scaled to line height, and
            // gives its Image to a face animation driven by Update. start and lenght locate the
            // bars in realShowContent.
            ImageItem item = GetImageGameObject();
            item.image.name = "ani_" + imageValue + "_" + index;
            Sprite sprite = USpriteMgr.Instance.GetSprite(FACEICON_ATLAS, imageValue + "0001");
            Image img = item.image.GetComponent<Image>();

            UIImageAnimationFace ani = new UIImageAnimationFace(img,imageValue);

            float multiple = textPixelHeight / sprite.rect.height;
            img.rectTransform.sizeDelta = new Vector2(sprite.rect.width * multiple, textPixelHeight);

            item.start = index;
            item.lenght = replace.Length;
            item.ani = ani;
            // Returned to the pool list, from which GetImageGameObject removed it if it was
            // reused.
            normalImageList.Add(item);
        }

        //显示图片表情
        private void CreateNormalImage(string imageValue, string replace, int index)
        {            
            // Same as CreateAnimationImage, but with a fixed sprite from imageKeyValue and no
            // animation.
            ImageItem item = GetImageGameObject();
            item.image.name = "img_" + imageValue + "_" + index;
            Sprite sprite = USpriteMgr.Instance.GetSprite(COMMON_ATLAS, imageKeyValue[imageValue]);
            Image img = item.image.GetComponent<Image>();
            img.sprite = sprite;
            float multiple = textPixelHeight / sprite.rect.height;
            img.rectTransform.sizeDelta = new Vector2(sprite.rect.width * multiple, textPixelHeight);
            item.start = index;
            item.lenght = replace.Length;
            normalImageList.Add(item);
        }

        //获取图片或动画表情所占的宽度字符串
        private string GetSpaceByWidth(float spriteWidth)
        {            
            // Rounds up to whole bars so the reserved space is never narrower than the image.
            // Example: a 40×40 sprite at line height 20 is 20 wide, and with bars 3 wide
            // ceil(6.67) gives 7 bars. A non-positive width gives an empty string.
            int spaceNum = Mathf.CeilToInt(spriteWidth / spacePixelWidth);
            if (spaceNum > 0)
            {
                string temp = "|";
                for (int i = 1; i < spaceNum; i++)
                {
                    temp += "|";
                }

                return temp;
            }

            return "";
        }

        private void InsertLinkEventData()
        {
            // Stores the link range just closed. CreateLinkEventImage adds its hit areas after the
            // generator is populated.
            LinkItem item = currentLink;
            item.imageList = new List<GameObject>();
            linkList.Add(item);
        }
        
        private void ResetTextSize()
        {
            // Fits the rect's height to the preferred text height, keeping the anchors and the
            // width used for wrapping.
            RectTransform rectTransform = gameObject.GetComponent<RectTransform>();
            rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, textComponent.preferredHeight);
        }

        /// <summary>
        /// 计算图片源位置
        /// </summary>
        private void ResetImagePosition()
        {
            // Character i of realShowContent starts at generator vertex 4i. The image is centred
            // horizontally over its bars (start x plus half of lenght bar widths) and vertically
            // between the first and fourth vertices. The first out-of-range index ends placement
            // for the remaining images.
            for (int i = 0; i < normalImageList.Count; i++)
            {
                ImageItem item = normalImageList[i];
                if (item.active)
                {
                    int startVectorId = item.start * 4;
                    int endVectorId = (item.start * 4) + 3;
                    if (endVectorId >= textGenerator.vertexCount || startVectorId >= textGenerator.vertexCount)
                    {                        
                        return;
                    }
                    Vector2 startVector2 = textGenerator.verts[startVectorId].position / textComponent.pixelsPerUnit;
                    Vector2 endVector2 = textGenerator.verts[endVectorId].position / textComponent.pixelsPerUnit;

                    Vector3 imagePos = new Vector3(startVector2.x + item.lenght * spacePixelWidth / 2, (startVector2.y + endVector2.y) / 2, 0);
                    item.image.transform.localPosition = imagePos;
                }
                
                
            }
        }

        private void ResetLinkEventPosition()
        {
            // Repositions active hit areas from the current generator: x midway between the first
            // character's first vertex and the end character's second vertex, y half a font size
            // below the top. Here lenght holds the end character index, as CreateLinkImage stores
            // it.
            for (int i = 0; i < linkEventImageList.Count; i++)
            {
                ImageItem item = linkEventImageList[i];
                if (item.active)
                {
                    int startVectorId = item.start * 4;
                    int endVectorId = (item.lenght * 4) + 1;
                    if (endVectorId >= textGenerator.vertexCount || startVectorId >= textGenerator.vertexCount)
                    {                        
                        return;
                    }
                    Vector2 startVector2 = textGenerator.verts[startVectorId].position / textComponent.pixelsPerUnit;
                    Vector2 endVector2 = textGenerator.verts[endVectorId].position / textComponent.pixelsPerUnit;

                    item.image.transform.localPosition = new Vector3((startVector2.x + endVector2.x) / 2, startVector2.y - fontSize / 2, 0);
                }                
            }
        }

        /// <summary>
        /// 创建超链接触发area
        /// </summary>
        private void CreateLinkEventImage()
        {
            // Covers each link with up to three invisible hit areas, split on the '\n' characters
            // the wrapping inserted: one for its first line, one for its last line, and one block
            // over the full lines between. Example: start 10 and text 'abc\ndefg\nhi' (stop 21)
            // give 10..12, 19..20, and 14..17 over one line.
            LinkItem item;
            for (int i = 0; i < linkList.Count; i++)
            {
                item = linkList[i];
                item.imageList = new List<GameObject>();
                // The end is clamped to the string length.
                int stop = realShowContent.Length > item.stop ? item.stop : realShowContent.Length;
                if(item.start < stop)
                {
                    string linkString = realShowContent.Substring(item.start, stop - item.start);
                    string[] linkStringData = linkString.Split('\n');
                    
                    int startLineString = linkStringData[0].Length;
                    GameObject go = null;

                    if (startLineString > 0)
                    {
                        go = CreateLinkImage(item.start, item.start + startLineString - 1, 1);
                        if (go != null)
                        {
                            go.name = "link_" + item.linkString + "_0";
                            item.imageList.Add(go);
                        }
                    }
                    
                    // First character of the second line, skipping the first line's '\n'.
                    int linkLineString = item.start + startLineString + 1;
                    if (linkStringData.Length > 1)
                    {
                        startLineString = linkStringData[linkStringData.Length - 1].Length;
                        if (startLineString > 0)
                        {
                            go = CreateLinkImage(stop - startLineString, stop -1, 1);
                            if (go != null)
                            {
                                go.name = "link_" + item.linkString + "_1";
                                item.imageList.Add(go);
                            }
                        }
                    }
                    
                    // Index of the '\n' before the last line; the middle block ends one character
                    // before it. For a single-line link this lands before linkLineString, so no
                    // middle block is made.
                    int linkEndString = stop - startLineString - 1;
                    if (linkEndString > linkLineString)
                    {
                        go = CreateLinkImage(linkLineString, linkEndString - 1, linkStringData.Length - 2);
                        if (go != null)
                        {
                            go.name = "link_" + item.linkString + "_2";
                            item.imageList.Add(go);
                        }
                    }
                }
                
                // Stores the entry, now holding its hit areas, back in linkList for
                // OnClickLinkImg.
                linkList[i] = item;
            }
        }

        /// <summary>
        /// 创建超链接触发area
        /// </summary>
        private GameObject CreateLinkImage(int startPos, int endPos, int lineCount = 1)
        {
            // Builds one hit area from startPos to endPos inclusive. The left edge is the start
            // character's first vertex and the right edge the end character's second vertex, and
            // the height is lineCount lines. Out-of-range indices log the content and return null,
            // which callers skip.
            int startVectorIndex = startPos * 4;
            int endVectorIndex = endPos * 4 + 1;
            if (endVectorIndex >= textGenerator.vertexCount || startVectorIndex >= textGenerator.vertexCount)
            {
                ZLogger.Error("something was wrong! ({0})", content);
                return null;
            }
            Vector2 startVector2 = textGenerator.verts[startVectorIndex].position / textComponent.pixelsPerUnit;
            Vector2 endVector2 = textGenerator.verts[endVectorIndex].position / textComponent.pixelsPerUnit;

            ImageItem item = GetLinkImageItem();
            Image img = item.image.GetComponent<Image>();
            // Alpha 0 keeps the area invisible over the text.
            img.color = new Color(1, 1, 1, 0);
            float height = textPixelHeight * lineCount;
            img.rectTransform.sizeDelta = new Vector2(endVector2.x - startVector2.x, height);            
            item.image.transform.localPosition = new Vector3((startVector2.x + endVector2.x) / 2, startVector2.y - fontSize / 2, 0);
            item.start = startPos;
            item.lenght = endPos;
            item.height = height;
            linkEventImageList.Add(item);
            return item.image;
        }

        private void OnClickLinkImg(GameObject go)
        {
            LinkItem link;
            GameObject img;
            // Finds the link whose hit areas include the clicked object and passes its payload to
            // onClickLink; only the first match is reported.
            for (int i = 0; i < linkList.Count; i++)
            {
                link = linkList[i];                
                for (int ii = 0; ii < link.imageList.Count; ii++)
                {
                    img = link.imageList[ii];
                    if (img == go)
                    {
                        if (onClickLink != null)
                            onClickLink(link.linkString, go);
                        return;
                    }
                }
            }
        }

        private ImageItem GetImageGameObject()
        {
            // Reuses the first inactive entry and removes it from the list, because the Create
            // methods add it back at the end. Otherwise it builds a new child with an Image and a
            // centred pivot, so localPosition sets the image's centre.
            for (int i = 0; i < normalImageList.Count; i++)
            {
                if (!normalImageList[i].active)
                {
                    ImageItem item = normalImageList[i];
                    normalImageList.RemoveAt(i);
                    item.active = true;
                    item.image.SetActive(true);
                    return item;
                }
            }

            ImageItem newItem = new ImageItem();
            GameObject newImage = null;
            newImage = new GameObject();
            newImage.AddComponent<RectTransform>();
            newImage.AddComponent<Image>();
            RectTransform rectTransform = newImage.GetComponent<RectTransform>();
            rectTransform.SetParent(gameObject.transform, false);
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            newItem.image = newImage;
            newItem.active = true;

            return newItem;
        }

        private ImageItem GetLinkImageItem()
        {
            // Same pooling as GetImageGameObject, but for hit areas. The click listener is
            // attached only when an object is created, and reused objects keep it; CreateLinkImage
            // adds the entry back to the list.
            for (int i = 0; i < linkEventImageList.Count; i++)
            {
                ImageItem item = linkEventImageList[i];
                if (!item.active)
                {                    
                    linkEventImageList.RemoveAt(i);
                    item.active = true;
                    item.image.SetActive(true);
                    return item;
                }
            }

            GameObject newImage = new GameObject();
            newImage.AddComponent<RectTransform>();
            newImage.AddComponent<Image>();
            UEventListener listener = UEventListener.Get(newImage);
            listener.onClick = OnClickLinkImg;
            RectTransform rectTransform = newImage.GetComponent<RectTransform>();
            rectTransform.SetParent(gameObject.transform, false);
            rectTransform.pivot = new Vector2(0.5f, 0.5f);
            return new ImageItem() { image = newImage, active = true };
        }

        #endregion
        /// <summary>
        /// Receives a link's payload and the hit-area object that was clicked.
        /// </summary>
        public delegate void VoidStringDelegate(string info, GameObject go);
    }
}
