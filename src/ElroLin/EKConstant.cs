/*
 * Static helpers for lesson screens. They map an index to an option letter, rescale a texture on
 * the GPU, format dates from tick strings, format byte counts, compute a weighted display length
 * for text, and pick palette colors, skill tables and a currency code. A separate comparer treats
 * English words with the same Wordid as duplicates. The methods do not call one another and share
 * no mutable state, so callers may use them in any order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

namespace  ElroLin{
	/// <summary>
	/// Every helper here is static, so callers use the class name and need no instance or scene
	/// object.
	/// </summary>
	public class EkLessonExtraConstant: MonoBehaviour
	{
        public  EkLessonExtraConstant()
        {
        }
        /**
         * 得到选项对应的完成名字
         */
        public static string getOptionName(int index)
        {
            // Index 0 maps to "A" and 25 to "Z"; any other value, negative included, skips every
            // case and returns the empty string.
            String optionName = String.Empty;
            switch (index) {
                case 0:
                    optionName = "A";
                    break;
                case 1:
                    optionName = "B";
                    break;
                case 2:
                    optionName = "C";
                    break;
                case 3:
                    optionName = "D";
                    break;
                case 4:
                    optionName = "E";
                    break;
                case 5:
                    optionName = "F";
                    break;
                case 6:
                    optionName = "G";
                    break;
                case 7:
                    optionName = "H";
                    break;
                case 8:
                    optionName = "I";
                    break;
                case 9:
                    optionName = "J";
                    break;
                case 10:
                    optionName = "K";
                    break;
                case 11:
                    optionName = "L";
                    break;
                case 12:
                    optionName = "M";
                    break;
                case 13:
                    optionName = "N";
                    break;
                case 14:
                    optionName = "O";
                    break;
                case 15:
                    optionName = "P";
                    break;
                case 16:
                    optionName = "Q";
                    break;
                case 17:
                    optionName = "R";
                    break;
                case 18:
                    optionName = "S";
                    break;
                case 19:
                    optionName = "T";
                    break;
                case 20:
                    optionName = "U";
                    break;
                case 21:
                    optionName = "V";
                    break;
                case 22:
                    optionName = "W";
                    break;
                case 23:
                    optionName = "X";
                    break;
                case 24:
                    optionName = "Y";
                    break;
                case 25:
                    optionName = "Z";
                    break;
                  default:
                    break;
            }
            return optionName;
        }

		/// <summary>
		/// For indexes 0 to 25, the first 26 characters match what getOptionName returns.
		/// </summary>
		public static readonly string ENGLISH_LETTERS = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
		/**
		 * 缩放图片的大小
		 */
		public static Texture2D  ReSetTextureSize(Texture2D tex, int width,int height){
			// The 24 requests a depth buffer; the target has the requested width and height, and
			// that size becomes the output size whatever the source size is.
			RenderTexture rt = new RenderTexture(width,height,24,RenderTextureFormat.ARGB32);//创建一个rendertexture
			
			rt.Create();//创建一个实质存储空间在GPU，如果不进行create的话，会导致实际渲染时候的rendertexuert in valid
			
			Graphics.SetRenderTarget(rt);//设置GPU渲染目标为该rt
			
			GL.PushMatrix();//保存GPU状态
			
			// Clearing to transparent first leaves no stale GPU contents in pixels the quad does
			// not cover.
			GL.Clear(true, true, Color.clear);
			
			GL.PopMatrix();//重置GPU状态
			
			Material mat = new Material(Shader.Find("Unlit/Transparent"));//用于渲染OPENGL的材质
			
			mat.mainTexture = tex;
			
			Graphics.SetRenderTarget(rt);//设置GPU渲染目标为该rt
			
			GL.PushMatrix();//保存GL矩阵，用于渲染
			
			// The orthographic matrix maps 0..1 to the whole target, so the unit quad below fills
			// it exactly and stretches the source to fit.
			GL.LoadOrtho();//加载正视矩阵，使得接下来渲染图片只显示一次
			
			mat.SetPass(0);
			
			GL.Begin(GL.QUADS);
			
			//左下角顶点
			GL.TexCoord2(0.0f, 0.0f);
			
			GL.Vertex3(0.0f, 0.0f, 0.0f);
			
			//左上角顶点
			GL.TexCoord2(0.0f, 1.0f);
			
			GL.Vertex3(0.0f, 1.0f, 0.0f);
			
			//右上角顶点
			GL.TexCoord2(1.0f, 1.0f);
			
			GL.Vertex3(1.0f, 1.0f, 0.0f);
			
			//右下角顶点
			GL.TexCoord2(1.0f, 0.0f);
			
			GL.Vertex3(1.0f, 0.0f, 0.0f);
			
			GL.End();
			
			GL.PopMatrix();//重置GL矩阵
			
			// The alpha channel is kept and no mipmaps are made, so the result is the scaled copy
			// alone.
			Texture2D result = new Texture2D(rt.width,rt.height,TextureFormat.ARGB32, false);//创建一个和纹理大小相同的容器
			
			RenderTexture.active = rt;//将当前用于GPU操作的纹理数据指向你需要读取texture2d
			
			// ReadPixels copies from the active render target, which is why rt is made active just
			// before this.
			result.ReadPixels(new Rect(0, 0, result.width, result.height), 0, 0);//读取纹理数据到texture2d
			
			result.Apply();//应用修改
			
			// The target is let go and its GPU memory freed, so each call leaves none behind.
			RenderTexture.active = null;
			rt.Release();
			
			return result;
		}

		/**
		 * 得到当前日期格式:2014-05-16
		 */ 
		public static string  formatDate1(){
			return DateTime.Now.ToString("yyyy-MM-dd");
		}

		/**
		 * 得到当前日期格式:20140516
		 */ 
		public static string  formatDate2(){
			return DateTime.Now.ToString("yyyyMMdd");
		}

		/** 
		 *转化成Date的日期格式 
		 *如:2003年6月25日
		 */ 
		public static string  formatDate3(string  datestr){
			// The string must be a count of 100-nanosecond ticks since 0001-01-01; text that is
			// not a number makes long.Parse throw, and out-of-range ticks make the DateTime
			// constructor throw.
			DateTime date = new DateTime(long.Parse(datestr));
			// "D" is the long date pattern of the current culture, so the output text changes with
			// the device language.
			return  date.ToString("D");
		}

		/**
		 *  转化成Date的日期格式如:2014-06-25
		 */ 
		public static string  formatDate4(string  datestr){
			DateTime date = new DateTime(long.Parse(datestr));
			return  date.ToString("yyyy-MM-dd");
		}

		/**
		 *转化成Date的日期格式如:20140625
		 */ 
		public static string  formatDate5(string  datestr){
			DateTime date = new DateTime(long.Parse(datestr));
			return  date.ToString("yyyyMMdd");
		}

		/**
		 *  转化成Date的日期格式如:2014-06-25 10:30:00
		 */ 
		public static string  formatDate6(string  datestr){
			DateTime date = new DateTime(long.Parse(datestr));
			// The hh specifier gives the hour from 01 to 12 with no AM/PM marker.
			return  date.ToString("yyyy-MM-dd hh:mm:ss");
		}
		/**
		 * 转换文件大小
		 */ 
		public static string ConvertBytesFilesize(double size)
		{
			// The index into this array is how many times the size was divided by 1024.
			string[] suffix = { "B", "KB", "MB", "GB", "TB", "PB" };
			
			double num = 1024;
			int count = 0;
			// Example: 1536 is divided once to 1.5 with count 1, so the result is "1.5KB"; sizes
			// under 1024, zero and negatives included, keep the "B" suffix.
			while(size >= num){
				size /= num;
				count++;
			}
			// Math.Round keeps at most two decimals and the empty string turns the number into
			// text, so 1.2345 MB prints as "1.23MB".
			return Math.Round(size,2)+""+suffix[count];
		}
		/**
		 * 计算 一个字符串 内容 长度  由于英文 数字 符号 字符串 与 中文 字符串长度 不一致  需要 区分 计算
		 */ 
		public static int getStringLength(String contentstr) {
			// The text must not be null, since Regex.Matches throws on null; the empty string
			// yields 0.
			int length = 0;
			// 需要将字符串中的这几种情况判断下：1、字母；2、大写字母；3、标点符号
			int matcheslong1 = Regex.Matches(contentstr, @"\p{Ll}").Count;	// 小写字母
			int matcheslong2 = Regex.Matches(contentstr, @"\p{Lu}").Count;	// 大写字母
			// In .NET, \W matches only non-word characters, so Chinese characters and digits are
			// not counted here. The three counts never overlap, so their sum can never exceed the
			// length.
			int matcheslong3 = Regex.Matches(contentstr, @"\W").Count;		// 标点符号
			int strlength = contentstr.Length;
			int eff = matcheslong1 + matcheslong2 + matcheslong3;
			// 如果长度和标识符相等，那么应该是全英文
			int extra1 = 0;
			// When every character is a letter or a symbol, the base length is the plain character
			// count.
			if (strlength == eff) {
				length = strlength;
			}
			// 如果长度大于标识符，那么就有可能是中英文结合或者全汉字
			// extra用来统计需要额外增加的长度
			if (strlength > eff) {
				length = strlength;
				// Each character outside the three counted classes, such as a Chinese character or
				// a digit, counts twice: once in the length and once here.
				extra1 = strlength - eff;
			}

			if (matcheslong2 > 0) {
				// Capital letters are also weighted double. Example: "Ab中" has one lowercase, one
				// uppercase and one uncounted character, so the base is 3, extra is 1+1, and the
				// result is 5.
				extra1 += matcheslong2;
			}

			// Each symbol check below adds at most one per distinct symbol present, however many
			// times it occurs.
			if(contentstr.Contains("@")){
				extra1++;
			}
			if(contentstr.Contains("#")){
				extra1++;
			}
			if(contentstr.Contains("$")){
				extra1++;
			}
			if(contentstr.Contains("%")){
				extra1++;
			}
			if(contentstr.Contains("&")){
				extra1++;
			}
			if(contentstr.Contains("【")){
				extra1++;
			}
			if(contentstr.Contains("】")){
				extra1++;
			}
			if(contentstr.Contains("？")){
				extra1++;
			}
			if(contentstr.Contains("！")){
				extra1++;
			}
			if(contentstr.Contains("~")){
				extra1++;
			}
			if(contentstr.Contains("、")){
				extra1++;
			}
			if(contentstr.Contains("。")){
				extra1++;
			}
			if(contentstr.Contains("，")){
				extra1++;
			}
			if(contentstr.Contains("：")){
				extra1++;
			}
			if(contentstr.Contains("；")){
				extra1++;
			}
			if(contentstr.Contains("《")){
				extra1++;
			}
			if(contentstr.Contains("》")){
				extra1++;
			}
			if(contentstr.Contains("<")){
				extra1++;
			}
			if(contentstr.Contains(">")){
				extra1++;
			}
			length = length + extra1;
			return length;
		}
		/**
		 * 根据序号得到对应的颜色
		 */ 
		public static Color selectColor(int num){
			// Numbers 1 to 15 pick fixed palette colors; any other number returns opaque black,
			// since the three-argument Color constructor sets alpha to 1.
			switch (num) {
				case 1:
					return new Color(0.52156866f, 0.08627451f, 0.91764706f);
				case 2:
					return new Color(0.78431374f, 0.38039216f, 0.050980393f);
				case 3:
					return new Color(1f, 0.3254902f, 0.9019608f);
				case 4:
					return new Color(0.18431373f, 0.40392157f, 1f);
				case 5:
					return new Color(0.2f, 0.22745098f, 0.8f);
				case 6:
					return new Color(0.4f, 0.65882355f, 0.11764706f);
				case 7:
					return new Color(0.043137256f, 0.9647059f, 0.19215687f);
				case 8:
					return new Color(0.6156863f, 0.9254902f, 0.043137256f);
				case 9:
					return new Color(1f, 0.7490196f, 0f);
				case 10:
					return new Color(0.9647059f, 0.8117647f, 0.023529412f);
				case 11:
					return new Color(0.8627451f, 0.32941177f, 0.09411765f);
				case 12:
					return new Color(0.007843138f, 0.90588236f, 0.98039216f);
				case 13:
					return new Color(0.1764706f, 0.8745098f, 0.63529414f);
				case 14:
					return new Color(1f, 0.1882353f, 0.21960784f);
				case 15:
					return new Color(0.98039216f, 0.09411765f, 0.2509804f);
				default:
					return new Color(0f, 0f, 0f);
			}
		}
		/**
		 * 默认的
		 */ 
		public static readonly Color DEFAULT_COLOR = new Color(0.6f, 0.6f, 0.6f, 1f);
		/**
		 * 正确的颜色
		 */ 
        public static readonly Color RIGHT_COLOR = new Color(0.1882353f, 0.7568628f, 0.5843138f, 1f);
		/**
		 * 错误的颜色
		 */ 
		public static readonly Color WRONG_COLOR =  new Color(0.8941177f, 0.4078432f, 0.4666667f, 1f);
		/**
		 * 相关的颜色
		 */ 
		public static readonly Color BLACK_COLOR = new Color(0f, 0f, 0f);
		/**
		 * 蓝色
		 */ 
		public static readonly Color BLUE_COLOR = new Color(0.1137255f, 0.6745098f, 0.9764706f, 1);
		/**
		 * 白色
		 */ 
		public static readonly Color WHITE_COLOR = new Color(1, 1, 1, 1);
		/** 
		 * 灰色
		 */
		public static readonly Color GRAY_COLOR_204 = new Color(0.8f, 0.8f, 0.8f, 1);
		/** 
		 * 红色
		 */
		public static readonly Color RED_COLOR_102 = new Color(0.8823529f, 0.4f, 0.4f, 1); 
		/** 
		 * 绿色
		 */
		public static readonly Color GREEN_COLOR = new Color(0.1843137f, 1f, 0.145098f, 1); 

		/**
		 * 绿色49
		 */
		public static readonly Color GREEN_COLOR_49 =new Color(0.19215687f, 0.9098039f, 0.08235294f, 1f);
		/** 
		 * 灰色
		 */
		public static readonly Color REVIEW_GRAY_COLOR = new Color(0.8980392f, 0.8980392f, 0.8980392f, 1); 
		/** 
		 * 红色
		 */
		public static readonly Color REVIEW_RED_COLOR = new Color(1, 0, 0, 1); 
		
		/**
		 * 	不同词库的技能
		 */ 
		public static readonly string[]  SUB_SKILL_1004 = {"2|看词猜词义","1|看图猜单词","3|听词猜单词","4|单词连连看","5|单词消消乐","7|单词全家桶","9|听词猜词义","10|看图拼单词","11|看词义拼词","12|听词拼单词"};
		/// <summary>
		/// Each entry is "id|name|instruction"; this table repeats the first five entries of
		/// SUB_SKILL_1001 word for word.
		/// </summary>
		public static readonly string[]   SUB_SKILL_1001_NINE_YEAR= { "1|浏览单词|浏览单词", "2|记忆单词|拼出单词并大声读出来", "3|记忆词义|读出来并说出单词意思", "4|听音辩词|拼出来并大声朗读和说出单词意思", "5|看图认词|读出来并说出单词意思" };
		/// <summary>
		/// Entries split on "|" into id, skill name and spoken instruction, while SUB_SKILL_1004
		/// entries carry only an id and a name.
		/// </summary>
		public static readonly string[]  SUB_SKILL_1001= {"1|浏览单词|浏览单词","2|记忆单词|拼出单词并大声读出来","3|记忆词义|读出来并说出单词意思","4|听音辩词|拼出来并大声朗读和说出单词意思","5|看图认词|读出来并说出单词意思","6|例句学词|说出例句中标红单词的意思","7|例句填词|说出例句中单词和单词意思","8|例句填词2|说出例句单词和单词意思以及例句意思","9|联想记忆|说出单词的联想记忆方法和单词意思"};
		/**
		 * 得到当前是什么币种   0 表示元宝  100 表示金币
		 */ 
		public static int  getResetType(EvroRo.ek_system_lesson lesson){
			// Any lesson not in the list below keeps the value 0; a null lesson throws when
			// Lessonid is read.
			int type =0; //0 表示元宝  100 表示金币
			// Only the six lesson ids 1000001 through 1000006 return 100.
			if((lesson.Lessonid==1000001||lesson.Lessonid==1000002)
			       ||(lesson.Lessonid==1000003||lesson.Lessonid==1000004)
			       ||(lesson.Lessonid==1000005||lesson.Lessonid==1000006)) {
					type=100;
			}
			return type;
		}
	}
}

/// <summary>
/// Passed to LINQ calls such as Distinct, it treats two word records as one when their Wordid
/// values match.
/// </summary>
public class ListDistinct:IEqualityComparer<EvroRo.ek_english_word>
{
    public bool Equals(EvroRo.ek_english_word x, EvroRo.ek_english_word y)
    {
        //如果 x.Wordid 和 y.Wordid 的值相等，则返回 true，否则为 false
        return x.Wordid == y.Wordid;
    }

    /// <summary>
    /// The hash comes from the word's ToString text rather than from Wordid, so grouping depends on
    /// what that ToString returns.
    /// </summary>
    public int GetHashCode(EvroRo.ek_english_word obj)
    {
        //直接用 obj.ToString() 的字符串，利用系统自带的方式获取 HashCode
        return obj.ToString().GetHashCode();
    }
}
