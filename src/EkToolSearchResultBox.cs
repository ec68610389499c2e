/*
 * Builds a dictionary word's search result as a vertical stack of cards, and slides that panel in
 * and out. processDictionaryWord reads the WordData in bookdata and adds cards under the
 * contentbox of the EkToolWordResultDetail on contentDetail: photo, word, optional variant,
 * memory, root and sentence, then review. It sums their heights to size the scroll content. reset
 * destroys those cards so the view can be filled again. showResultBox and hiddenResultBox run the
 * GEAnim on searchResultBox and report through StartDone and FinishDone; the button handlers play
 * audio or open the feedback scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using ElroLin;
using EvroRo;

public class EkToolSearchResultBox : MonoBehaviour
{
		/// <summary>
		/// Signature of the callbacks fired when the slide-in or slide-out animation ends.
		/// </summary>
		public  delegate void FinishDelegate();
		
		/// <summary>
		/// Callback run from MoveIn's AnimDone handler once the panel has slid in; may stay null,
		/// since the handler checks before calling.
		/// </summary>
		private FinishDelegate mStartDone;
		public FinishDelegate StartDone {
			set {
				mStartDone = value;
			}
			get {
				return mStartDone;
			}
		}
		/// <summary>
		/// Callback run from MoveOut's AnimDone handler once the panel has slid out; may stay null.
		/// </summary>
		private FinishDelegate mFinishDone;
		public FinishDelegate FinishDone {
			set {
				mFinishDone = value;
			}
			get {
				return mFinishDone;
			}
		}

		/// <summary>
		/// Panel that carries the GEAnim used by MoveIn and MoveOut; Start activates it.
		/// </summary>
		[SerializeField]
		private
		GameObject searchResultBox;
		public GameObject contentbox;
		/// <summary>
		/// Must carry an EkToolWordResultDetail, whose contentbox receives every card that
		/// processDictionaryWord creates and reset destroys.
		/// </summary>
		public GameObject contentDetail;
		public RectTransform contentRect;
		/// <summary>
		/// Source of the word shown; processDictionaryWord and both audio handlers read this field,
		/// so it must be set before they run.
		/// </summary>
		public BookData bookdata;
		
		/// <summary>
		/// Runs the layout adjustment in Awake so the content area is sized before Start activates
		/// the panel.
		/// </summary>
		void Awake(){
				processScreen();
		}
	
	/// <summary>
	/// Sets the bottom offset of contentbox to the height from getAdHeight, lifting its bottom edge
	/// by that amount while keeping its other offsets.
	/// </summary>
	public void processScreen(){
			RectTransform rt = contentbox.GetComponent<RectTransform> ();
			Vector2 offsetMin = rt.offsetMin;
			offsetMin.y = EkInitManager.Instance.getAdHeight ();
					rt.offsetMin = offsetMin;
	}
	
	
		
		void Start ()
		{
			Debug.Log ("EkSetAboutBox Start");
			searchResultBox.SetActive (true);
		}
		
		

		/// <summary>
		/// Removes every card under the detail contentbox. Unity's Destroy is deferred to the end
		/// of the frame, so each child is detached first; that drops childCount at once and lets
		/// the while loop end instead of spinning on the same child.
		/// </summary>
		public void reset ()
		{
			EkToolWordResultDetail resultDetail = contentDetail.GetComponent<EkToolWordResultDetail> ();
			
			if (resultDetail.contentbox.transform.childCount > 0) {
				Debug.Log ("Cleaning old page...");
				while (resultDetail.contentbox.transform.childCount > 0) {
					Transform transform = resultDetail.contentbox.transform.GetChild (0);
					transform.parent = null;
					
					Destroy (transform.gameObject);
				}
			}
		}
	
		/// <summary>
		/// Creates the cards for one word and tracks their total height in height, starting at 40
		/// for the top margin. Each card adds its size plus a 15 gap. Text cards are grown when
		/// their preferred text height exceeds the prefab's height. At the end the scroll content
		/// either grows to fit or the last card stretches to fill the view.
		/// </summary>
		public void processDictionaryWord (BookData abookdata = null)
		{
				
				WordData wordData = bookdata.mBaseData as WordData;
				ek_english_word word = wordData.mWord as ek_english_word;
				
				float height = 40;
				
				EkToolWordResultDetail resultDetail = contentDetail.GetComponent<EkToolWordResultDetail> ();
				
				RectTransform rtScroll = resultDetail.contentbox.GetComponent<RectTransform> ();
				
				RectTransform prt = null;
				
		Debug.Log ("processDictionaryWord:" + bookdata.mPhotoName);
		
				// With a photo name, a photo card is added and its height counted; without one,
				// the scroll area's top offset is moved to -100 and the running height restarts at
				// 100.
				if (!string.IsNullOrEmpty (bookdata.mPhotoName)) {
						GameObject cardPhotoBox = Instantiate (resultDetail.cardphotobox);
			cardPhotoBox.transform.SetParent(resultDetail.contentbox.transform,false);

						EkLessonCardItemDetailWordItemBox photoBox = cardPhotoBox.GetComponent<EkLessonCardItemDetailWordItemBox> ();
			
						RectTransform rtPhoto = cardPhotoBox.GetComponent<RectTransform> ();
						height += rtPhoto.sizeDelta.y + 15;
						
						prt = rtPhoto;
			
						// A sprite already in bookdata is used directly; otherwise the picture is
						// fetched by name into the card's image object.
						if (bookdata.mSprite != null) {
				photoBox.wordImage.sprite = bookdata.mSprite as Sprite;
			
						} else {
				EkInitManager.Instance.processEnglishWordPicture(bookdata.mPhotoName,photoBox.wordImage.gameObject);
						}
			
				} else {
						Vector2 offsetMax = rtScroll.offsetMax;
						offsetMax.y = -100;
						rtScroll.offsetMax = offsetMax;
						height = 100;
				}
			
				float wordHeight = 0;
				
				//单词
				GameObject cardWordBox = Instantiate (resultDetail.cardwordbox);
			cardWordBox.transform.SetParent(resultDetail.contentbox.transform,false);

				RectTransform rtWord = cardWordBox.GetComponent<RectTransform> ();
				// Prefab height of the word card, kept so the card is only enlarged when its
				// computed content is taller.
				Vector2 wordSizeDelta = rtWord.sizeDelta;
				
				EkLessonCardItemDetailWordItemBox wordBox = cardWordBox.GetComponent<EkLessonCardItemDetailWordItemBox> ();
				// Word, UK and US phonetics and meaning are all passed through filterEnglishWord;
				// the phonetics get a colored label appended.
				wordBox.wordTextMesh.text = EkLessonManager.Instance.filterEnglishWord (word.Word);   
				wordBox.ensoundText.text = EkLessonManager.Instance.filterEnglishWord (word.Uksound) + "<color=#2ad2f6>[英]</color>";
				wordBox.ussoundText.text = EkLessonManager.Instance.filterEnglishWord (word.Ussound) + "<color=#2ad2f6>[美]</color>";
				wordBox.meanText.text = EkLessonManager.Instance.filterEnglishWord (bookdata.mMean);
				
				RectTransform rtEnSound = wordBox.ensound.GetComponent<RectTransform> ();
				RectTransform rtUsSound = wordBox.ussound.GetComponent<RectTransform> ();
				// Each sound button is resized to the preferred width of its text so the total row
				// width can be checked below.
				Vector2 sizeDelta = rtEnSound.sizeDelta;
				sizeDelta.x = wordBox.ensoundText.preferredWidth;
				rtEnSound.sizeDelta = sizeDelta;
				Vector2 usSizeDelta = rtUsSound.sizeDelta;
				usSizeDelta.x = wordBox.ussoundText.preferredWidth;
				rtUsSound.sizeDelta = usSizeDelta;
				
                                
				// Fixed 200 for the upper part of the word card before the sound row and meaning
				// are added.
				wordHeight += 200;
				
				
				RectTransform middle1 = wordBox.middle1.GetComponent<RectTransform>();
				// Width needed for both sound buttons on one row: text widths plus fixed spacing.
				// For example, widths 120 and 130 give 120+150+130+150+30+50 = 630; if middle1 is
				// only 600 wide, the two-row layout middle2 is shown instead.
				float length = rtEnSound.sizeDelta.x + 150 + rtUsSound.sizeDelta.x + 150 + 30 + 50;
				if (length > middle1.sizeDelta.x) {
						wordBox.middle1.SetActive (false);
						wordBox.middle2.SetActive (true);
			
			
						//英式发音复制
						wordBox.ensoundText2.text = wordBox.ensoundText.text;
						wordBox.ussoundText2.text = wordBox.ussoundText.text;
			
						RectTransform rtEnSound2 = wordBox.ensound2.GetComponent<RectTransform> ();
						RectTransform rtUsSound2 = wordBox.ussound2.GetComponent<RectTransform> ();
						rtEnSound2.sizeDelta = sizeDelta;
						rtUsSound2.sizeDelta = usSizeDelta;
			
						// The two-row sound layout adds 220 to the card height, against 120 for
						// the single row below.
						wordHeight += 220;
			
						wordBox.enmp3Button2.onClick.AddListener (() => {
								this.enmp3ButtonClick ();
						});
						wordBox.usmp3Button2.onClick.AddListener (() => {
								this.usmp3ButtonClick ();
						});
				} else {
						wordHeight += 120;
			
						wordBox.enmp3Button.onClick.AddListener (() => {
								this.enmp3ButtonClick ();
						});
						wordBox.usmp3Button.onClick.AddListener (() => {
								this.usmp3ButtonClick ();
						});
			
				}
			
				//释义
				float meanHeight = wordBox.meanText.preferredHeight + 40;
				RectTransform rtWordBottom = wordBox.wordbottom.GetComponent<RectTransform> ();
				Vector2 bottomSizeDelta = rtWordBottom.sizeDelta;
				bottomSizeDelta.y = meanHeight;
				rtWordBottom.sizeDelta = bottomSizeDelta;
				wordHeight += meanHeight;
				wordHeight += 20;
			
				Debug.Log ("wordHeight:" + wordHeight);
			
				// When the computed height fits inside the prefab, the running total adds a fixed
				// 475 rather than the prefab's height.
				if (wordHeight > wordSizeDelta.y) {
					wordSizeDelta.y = wordHeight;
							rtWord.sizeDelta = wordSizeDelta;
					height += wordHeight + 15;
				} else {
					height += 475;
				}
			
				prt = rtWord;
				
	
				//变形
				if (wordData.mVariant != null) {
						float variantHeight = 0;
						ek_english_variant variant = wordData.mVariant as ek_english_variant;
						GameObject itemVariant = Instantiate (resultDetail.carditembox);
			itemVariant.transform.SetParent(resultDetail.contentbox.transform,false);

						RectTransform rtVariant = itemVariant.GetComponent<RectTransform> ();
						Vector2 variantSizeDelta = rtVariant.sizeDelta;
						
						EkLessonCardItemDetailWordItemBox variantBox = itemVariant.GetComponent<EkLessonCardItemDetailWordItemBox> ();
						variantBox.titleText.text = "[ 单词变形 ]";
						
						string variantstr = string.Empty;
			
						if (!string.IsNullOrEmpty (variant.Complex)) {
				variantstr += "复数: <color=#53b8ff>" + variant.Complex + "</color>";
						}
						if (!string.IsNullOrEmpty (variant.Thirdsingle)) {
								if (!string.IsNullOrEmpty (variantstr)) {
										variantstr += "\n";
								}
				variantstr += "第三人称单数: <color=#53b8ff>" + variant.Thirdsingle + "</color>";
						}
						if (!string.IsNullOrEmpty (variant.Presentpart)) {
								if (!string.IsNullOrEmpty (variantstr)) {
										variantstr += "\n";
								}
				variantstr += "现在分词: <color=#53b8ff>" + variant.Presentpart + "</color>";
						}
						if (!string.IsNullOrEmpty (variant.Pasttense)) {
								if (!string.IsNullOrEmpty (variantstr)) {
										variantstr += "\n";
								}
				variantstr += "过去式: <color=#53b8ff>" + variant.Pasttense + "</color>";
						}
						if (!string.IsNullOrEmpty (variant.Passpart)) {
								if (!string.IsNullOrEmpty (variantstr)) {
										variantstr += "\n";
								}
				variantstr += "过去分词: <color=#53b8ff>" + variant.Passpart + "</color>";
						}
						if (!string.IsNullOrEmpty (variant.Comparative)) {
								if (!string.IsNullOrEmpty (variantstr)) {
										variantstr += "\n";
								}
				variantstr += "比较级: <color=#53b8ff>" + variant.Comparative + "</color>";
						}
						if (!string.IsNullOrEmpty (variant.Superlative)) {
								if (!string.IsNullOrEmpty (variantstr)) {
										variantstr += "\n";
								}
				variantstr += "最高级: <color=#53b8ff>" + variant.Superlative + "</color>";
						}
			
						variantBox.itemText.text = variantstr;
										
						
			
						// 100 for the title area; the text area then gets its preferred height
						// plus 20, and 10 more is added below.
						variantHeight += 100;
			
			
						float variantItemHeight = variantBox.itemText.preferredHeight + 20;
						RectTransform rtContent = variantBox.content.GetComponent<RectTransform> ();
						Vector2 contentSizeDelta = rtContent.sizeDelta;
						contentSizeDelta.y = variantItemHeight;
						rtContent.sizeDelta = contentSizeDelta;
						
			
						variantHeight += variantItemHeight;
						variantHeight += 10;
						
						// The card only grows: if the computed height is smaller, the prefab
						// height is counted and the card keeps its size.
						if (variantHeight > variantSizeDelta.y) {
								variantSizeDelta.y = variantHeight;
				rtVariant.sizeDelta = variantSizeDelta;
								height += variantHeight + 15;
						} else {
								height += variantSizeDelta.y + 15;
						}
						
						prt = rtVariant;
				}
				
				//记忆
				if (wordData.mRemember != null) {
						float rememberHeight = 0;
						ek_english_remember remember = wordData.mRemember as ek_english_remember;
						GameObject itemRemember = Instantiate (resultDetail.carditembox);
			itemRemember.transform.SetParent(resultDetail.contentbox.transform,false);

						RectTransform rtRemember = itemRemember.GetComponent<RectTransform> ();
						Vector2 rememberSizeDelta = rtRemember.sizeDelta;
						
						EkLessonCardItemDetailWordItemBox rememberBox = itemRemember.GetComponent<EkLessonCardItemDetailWordItemBox> ();
						rememberBox.titleText.text = "[ 联想记忆 ]";
						rememberBox.itemText.text = EkLessonManager.Instance.filterEnglishWord (remember.Content);
					               
						
						rememberHeight += 100;
			
			
						float rememberItemHeight = rememberBox.itemText.preferredHeight + 20;
						RectTransform rtContent = rememberBox.content.GetComponent<RectTransform> ();
						Vector2 contentSizeDelta = rtContent.sizeDelta;
						contentSizeDelta.y = rememberItemHeight;
						rtContent.sizeDelta = contentSizeDelta;
						
			
						rememberHeight += rememberItemHeight;
						rememberHeight += 10;
						
						if (rememberHeight > rememberSizeDelta.y) {
								rememberSizeDelta.y = rememberHeight;
				rtRemember.sizeDelta = rememberSizeDelta;
								height += rememberHeight + 15;
						} else {
								height += rememberSizeDelta.y + 15;
						}
						
						prt = rtRemember;
				}
				
				
				
				//词根词缀
				if (wordData.mWordRoot != null) {
			
						float rootHeight = 10;
			
						ek_english_word_root root = wordData.mWordRoot as ek_english_word_root;
				
						ek_english_root_base base_root = null;
						ek_english_root_base base_prev = null;
				ek_english_root_base base_suffix = null;
						
				GameObject itemRoot = Instantiate (resultDetail.cardrootbox);
			itemRoot.transform.SetParent(resultDetail.contentbox.transform,false);
			
						RectTransform rtRoot = itemRoot.GetComponent<RectTransform> ();
						Vector2 rootSizeDelta = rtRoot.sizeDelta;
						
						EkLessonCardItemDetailWordItemBox rootBox = itemRoot.GetComponent<EkLessonCardItemDetailWordItemBox> ();
						rootBox.titleText.text = "[ 词根词缀 ]";							                      
						
						rootHeight += 100;
						
						// Left text shows the part from the word's root record; right text shows
						// the base record's meaning with its name in brackets. The left box is
						// sized to its text width.
						if (wordData.mBaseRoot != null) {
								base_root = wordData.mBaseRoot as ek_english_root_base;							
								
								RectTransform rtRootContent = rootBox.rootcontent.GetComponent<RectTransform> ();
								RectTransform rtRootLeft = rootBox.rootLeftText.gameObject.transform.parent.gameObject.GetComponent<RectTransform> ();
								RectTransform rtRootRight = rootBox.rootRightText.gameObject.transform.parent.gameObject.GetComponent<RectTransform> ();
								
								Vector2 contentSizeDelta = rtRootContent.sizeDelta;
								Vector2 leftSizeDelta = rtRootLeft.sizeDelta;
								Vector2 rightSizeDelta = rtRootRight.sizeDelta;
								
								
								rootBox.rootLeftText.text = root.Baseroot;
								rootBox.rootRightText.text = base_root.Mean + "(" + base_root.Name + ")";
								leftSizeDelta.x = rootBox.rootLeftText.preferredWidth;
								rtRootLeft.sizeDelta = leftSizeDelta;
							
								float rootItemHeight = rootBox.rootRightText.preferredHeight + 20;
								
								// Only rows whose meaning is taller than 100 resize their content
								// and right boxes; shorter ones keep the prefab size and count as
								// 100.
								if (rootItemHeight > 100) {
										rightSizeDelta.y = rootItemHeight;
										contentSizeDelta.y = rootItemHeight;
										
										rtRootContent.sizeDelta = contentSizeDelta;
										rtRootRight.sizeDelta = rightSizeDelta;
										rootHeight += rootItemHeight;
								} else {
										rootHeight += 100;
								}
								
								rootHeight += 60;
						} else {
				rootBox.rootGameobject.SetActive(false);
						rootBox.rootcontent.SetActive(false);
						}
			
						if (wordData.mBasePrev != null) {
								base_prev = wordData.mBasePrev as ek_english_root_base;
								
								RectTransform rtPrevContent = rootBox.prevcontent.GetComponent<RectTransform> ();
								RectTransform rtPrevLeft = rootBox.prevLeftText.gameObject.transform.parent.gameObject.GetComponent<RectTransform> ();
								RectTransform rtPrevRight = rootBox.prevRightText.gameObject.transform.parent.gameObject.GetComponent<RectTransform> ();
								
								Vector2 contentSizeDelta = rtPrevContent.sizeDelta;
								Vector2 leftSizeDelta = rtPrevLeft.sizeDelta;
								Vector2 rightSizeDelta = rtPrevRight.sizeDelta;
								
								
								rootBox.prevLeftText.text = root.Baseprefix;
								rootBox.prevRightText.text = base_prev.Mean + "(" + base_prev.Name + ")";
								leftSizeDelta.x = rootBox.prevLeftText.preferredWidth;
								rtPrevLeft.sizeDelta = leftSizeDelta;
								
								float rootItemHeight = rootBox.prevRightText.preferredHeight + 20;
								
								if (rootItemHeight > 100) {
										rightSizeDelta.y = rootItemHeight;
										contentSizeDelta.y = rootItemHeight;
										
										rtPrevContent.sizeDelta = contentSizeDelta;
										rtPrevRight.sizeDelta = rightSizeDelta;
										rootHeight += rootItemHeight;
								} else {
										rootHeight += 100;
								}
								
								rootHeight += 60;
						} else {
				rootBox.prevGameobject.SetActive(false);
						rootBox.prevcontent.SetActive(false);
						}
						
			
						if (wordData.mBaseSuffix != null) {
				base_suffix = wordData.mBaseSuffix as ek_english_root_base;
								
								RectTransform rtSuffixContent = rootBox.suffixcontent.GetComponent<RectTransform> ();
								RectTransform rtSuffixLeft = rootBox.suffixLeftText.gameObject.transform.parent.gameObject.GetComponent<RectTransform> ();
								RectTransform rtSuffixRight = rootBox.suffixRightText.gameObject.transform.parent.gameObject.GetComponent<RectTransform> ();
								
								Vector2 contentSizeDelta = rtSuffixContent.sizeDelta;
								Vector2 leftSizeDelta = rtSuffixLeft.sizeDelta;
								Vector2 rightSizeDelta = rtSuffixRight.sizeDelta;
								
								
								rootBox.suffixLeftText.text = root.Basesuffix;
				rootBox.suffixRightText.text = base_suffix.Mean + "(" + base_suffix.Name + ")";
								leftSizeDelta.x = rootBox.suffixLeftText.preferredWidth;
								rtSuffixLeft.sizeDelta = leftSizeDelta;
								
								float rootItemHeight = rootBox.suffixRightText.preferredHeight + 20;
								
								if (rootItemHeight > 100) {
										rightSizeDelta.y = rootItemHeight;
										contentSizeDelta.y = rootItemHeight;
										
										rtSuffixContent.sizeDelta = contentSizeDelta;
										rtSuffixRight.sizeDelta = rightSizeDelta;
										rootHeight += rootItemHeight;
								} else {
										rootHeight += 100;
								}
								
								rootHeight += 60;
						} else {
				rootBox.suffixGameobject.SetActive(false);
						rootBox.suffixcontent.SetActive(false);
			}
			
			
			
						// Unlike the other optional cards, the root card is always set to its
						// computed height, so it can also shrink below the prefab size.
						rootSizeDelta.y = rootHeight;
						rtRoot.sizeDelta = rootSizeDelta;
						
						height += rootHeight + 15;
			
						prt = rtRoot;
				}
				
				//例句
				if (wordData.mWordSentence != null) {
			float sentenceheight = 0;
				ek_english_word_sentence sentence = wordData.mWordSentence as ek_english_word_sentence;
			ek_english_sentence wordsentence = wordData.mSentence as ek_english_sentence;
				
				// The sentence's placeholder marker is replaced by the highlighted example word. A
				// newline and the meaning from wordData.mSentence follow. Both records are read
				// here, so mSentence must be non-null whenever mWordSentence is set.
				string sentencestr = sentence.Sentence.Replace("#==#","<color=#53b8ff>"+sentence.Sentenceword+"</color>") + "\n" + wordsentence.Mean;
				
							sentencestr = EkLessonManager.Instance.filterEnglishWord(sentencestr);
			
						GameObject itemSentence = Instantiate (resultDetail.carditembox);
			itemSentence.transform.SetParent(resultDetail.contentbox.transform,false);

						RectTransform rtSentence = itemSentence.GetComponent<RectTransform> ();
						Vector2 sentenceSizeDelta = rtSentence.sizeDelta;
						
						EkLessonCardItemDetailWordItemBox sentenceBox = itemSentence.GetComponent<EkLessonCardItemDetailWordItemBox> ();
						sentenceBox.titleText.text = "[ 单词例句 ]";
						sentenceBox.itemText.text = sentencestr;
						
		
			sentenceheight += 100;
			
			
						float sentenceItemHeight = sentenceBox.itemText.preferredHeight + 20;
						RectTransform rtContent = sentenceBox.content.GetComponent<RectTransform> ();
						Vector2 contentSizeDelta = rtContent.sizeDelta;
						contentSizeDelta.y = sentenceItemHeight;
						rtContent.sizeDelta = contentSizeDelta;
						
			
						sentenceheight += sentenceItemHeight;
						sentenceheight += 10;
						
						// Same grow-only rule as the variant and memory cards.
						if (sentenceheight > sentenceSizeDelta.y) {
								sentenceSizeDelta.y = sentenceheight;
				rtSentence.sizeDelta = sentenceSizeDelta;
								height += sentenceheight + 15;
						} else {
								height += sentenceSizeDelta.y + 15;
						}
						
						prt = rtSentence;
				}
				
				
				//批改
				GameObject itemReview = Instantiate (resultDetail.cardreviewbox);
			itemReview.transform.SetParent(resultDetail.contentbox.transform,false);

				RectTransform rtReview = itemReview.GetComponent<RectTransform> ();
				height += rtReview.sizeDelta.y + 15;
				prt = rtReview;
			
				EkLessonCardItemDetailWordItemBox reviewBox = itemReview.GetComponent<EkLessonCardItemDetailWordItemBox> ();
				
				// The write button is hidden but still gets its click listener.
				reviewBox.writeButton.gameObject.SetActive(false);
				reviewBox.writeButton.onClick.AddListener (() => {
									       this.writeButtonClick ();
								       
				});
				reviewBox.feedbackButton.onClick.AddListener (() => {
									       this.feedbackButtonClick ();
								       
				});
				reviewBox.askButton.onClick.AddListener (() => {
									       this.askButtonClick ();
								       
				});
				reviewBox.shareButton.onClick.AddListener (() => {
									       this.shareButtonClick ();
								       
				});
				
		// If the cards are taller than the scroll content, the content is enlarged to the total.
		// Otherwise the last card is stretched by the leftover space. For example, a content
		// height of 1800 with a total of 1500 makes the review card 300 taller.
		if (height > resultDetail.contentRect.sizeDelta.y) {
			Vector2 rectHeight = resultDetail.contentRect.sizeDelta;
			rectHeight.y = height;
			resultDetail.contentRect.sizeDelta = rectHeight;
		} else {
			Vector2 rectHeight = resultDetail.contentRect.sizeDelta;
			float distance = rectHeight.y - height;

			Vector2 itemHeight = prt.sizeDelta;
			itemHeight.y = itemHeight.y + distance;
			prt.sizeDelta = itemHeight;
		}
		// Scrolls back to the top after the content has been filled.
		resultDetail.contentRect.localPosition = Vector3.zero;

		Image image = resultDetail.contentbox.GetComponent<Image>();
		image.enabled = true;

		// Reports the lookup through processAssignment with the current formatted date and a fixed
		// code.
		EkInitManager.Instance.processAssignment (0, EkLessonExtraConstant.formatDate2 (), "1004");

		}
	
		/// <summary>
		/// Plays the UK pronunciation, preferring the girl voice URL and falling back to the boy
		/// voice; if both are empty nothing plays.
		/// </summary>
		public void enmp3ButtonClick ()
		{
			   
				WordData wordData = bookdata.mBaseData as WordData;
				ek_english_word word = wordData.mWord as ek_english_word;
				
				string url = word.Ukgirlmp3;
				if (string.IsNullOrEmpty (url)) {
						url = word.Ukboymp3;
				}
				if (!string.IsNullOrEmpty (url)) {
						EkLessonManager.Instance.playMP3FromWeb (url, "allenwordmp3");
				}
		
		}
		
		/// <summary>
		/// Plays the US pronunciation with the same girl-then-boy fallback as the UK handler.
		/// </summary>
		public void usmp3ButtonClick ()
		{
			       
				Debug.Log ("usmp3ButtonClick");
				WordData wordData = bookdata.mBaseData as WordData;
				ek_english_word word = wordData.mWord as ek_english_word;
				
				string url = word.Usgirlmp3;
				if (string.IsNullOrEmpty (url)) {
						url = word.Usboymp3;
				}
				if (!string.IsNullOrEmpty (url)) {
						EkLessonManager.Instance.playMP3FromWeb (url, "alluswordmp3");
				}
		}
		
		public void writeButtonClick ()
		{
				Debug.Log ("writeButtonClick");
					               
		}
		/// <summary>
		/// Takes a screenshot first, then marks the current tool search item as the lesson item
		/// with isTool set. It then starts a loading job whose finish callback passes the word and
		/// fixed extras to the feedback scene and loads its asset bundle; the scene opens as a
		/// pop-up.
		/// </summary>
		public void feedbackButtonClick ()
		{


				Debug.Log ("feedbackButtonClick");

		processShot ();
		
		EkLessonManager.Instance.bookItemData = EkToolSearchDataSourceMgr.Get.currentData;
		EkLessonManager.Instance.bookItemData.isTool = true;
		
		LoadingJobData loadingJobData = new LoadingJobData (string.Empty);
		loadingJobData.PutExtra ("message", string.Empty);
	    
		loadingJobData.finishedDelegate = (List<System.Object> obj, LoadingJobController job) => {
			job.PutExtra ("type", "wrong");
			job.PutExtra ("subject", bookdata);
			job.PutExtra("canvastype","0");
			job.nextSceneName = "FeedbackScene";
			job.LoadAssetBundle ();
		};
		    
		loadingJobData.nextScenePopUp = true;
		
		SceneManager.Instance.LoadingJob (loadingJobData);
		}
		
		public void askButtonClick ()
		{
			    Debug.Log ("askButtonClick");
				
		}
		
		public void shareButtonClick ()
		{
			      Debug.Log ("shareButtonClick");

		}
		
		/// <summary>
		/// Slides the panel in with no delay; StartDone fires when the animation ends.
		/// </summary>
		public void showResultBox ()
		{
				Debug.Log ("showRootCategoryBox");

				StartCoroutine (MoveIn (searchResultBox, 0));

		}

		/// <summary>
		/// Hides the banner before the slide-out begins; FinishDone fires when the animation ends.
		/// </summary>
		public void hiddenResultBox(){
			EkInitManager.Instance.hiddenGoogleBanner();
				StartCoroutine (MoveOut (searchResultBox));
		}

	
		
		/// <summary>
		/// Waits the given seconds, then sets the completion handler before resetting and playing
		/// the animation, so that StartDone and the banner display run when it finishes.
		/// </summary>
		private IEnumerator MoveIn (GameObject box, float time)
		{
				yield return new WaitForSeconds (time);
				GEAnim anim = box.GetComponent<GEAnim> ();
				anim.AnimDone = new GEAnim.AnimDoneDelegate (() => {

					if (StartDone != null) {
		                        		StartDone ();
					}
					EkInitManager.Instance.showGoogleBanner();

				});
				anim.Reset ();
				anim.MoveIn (eGUIMove.SelfAndChildren);
		}
	/// <summary>
	/// Waits one frame, then plays the slide-out with a handler that calls FinishDone when it ends.
	/// </summary>
	private IEnumerator MoveOut (GameObject box)
		{
				yield return null;
				GEAnim anim = box.GetComponent<GEAnim> ();
				anim.AnimDone = new GEAnim.AnimDoneDelegate (() => {
					if (FinishDone != null) {
		                        		FinishDone ();
					}
				});
				anim.MoveOut (eGUIMove.SelfAndChildren);
		}

		/// <summary>
		/// Resets the Android manager and takes a screenshot named after the current tool's id,
		/// e.g. a Toolid of 7 gives "Tool_7"; the current item's data must be an ek_system_tool.
		/// </summary>
		private void processShot ()
		{

				EkAndroidManager.Instance.reset ();
		
				ElroLin.ItemData itemdata = EkToolSearchDataSourceMgr.Get.currentData;
				ek_system_tool systemtool = itemdata.mData as ek_system_tool;


				string shotName = "Tool_" + systemtool.Toolid;
				EkAndroidManager.Instance.takeScreenshot (shotName);

		}

		

}
