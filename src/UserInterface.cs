/*
 * Builds a small touch UI from an XML list of elements and routes taps to game code as messages.
 * UserInterfaceSet deserializes the file and creates null, text and button elements. It keeps them
 * in a list, which sets the order of update, draw and hit-testing, and in a name dictionary for
 * lookup. UserInterfaceManager walks that list: only elements with the Show bit are updated and
 * drawn, and Control turns a touch or pointer press into an Input message for the topmost element
 * hit. Elements answer with Command messages through SendMessage, which reaches the owner first,
 * usually a UserInterfaceBridge calling a delegate, and then the element itself.
 */
using Sce.PlayStation.Core;
using Sce.PlayStation.Core.Graphics;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

using Sce.PlayStation.Core.Audio;
using Sce.PlayStation.Core.Environment;
using Sce.PlayStation.Core.Imaging;
using Sce.PlayStation.Core.Input;
using Sce.PlayStation.Core.Json;
using Sce.PlayStation.Core.Storage;

namespace VelvaDex
{
	/*--------------------------------------------------------------
	 * ユーザーインターフェース
	 * ------------------------------------------------------------*/
	//ユーザーインターフェースのメッセージ
	public enum UserInterfaceMessage
	{
		None,
		/// <summary>
		/// Sent by buttons and null elements when tapped; for a button, param1 0 is the tap and
		/// param1 1 is the end of its blink.
		/// </summary>
		Command,	//コマンド発行
		/// <summary>
		/// In the base handler, param1 0 clears the Active bit and param1 1 sets it.
		/// </summary>
		Active,		//アクティブ化
		Input,		//入力
		Sound,		//サウンド
		/// <summary>
		/// Sent by SetRect only when a coordinate actually changes.
		/// </summary>
		Size,		//サイズ変更
		/// <summary>
		/// Sent by SetStatus only when the value actually changes.
		/// </summary>
		Status,		//表示状態変更
	}
	//ユーザーインターフェースの表示状態
	public enum UserInterfaceStatus
	{
		/// <summary>
		/// Used as bit flags: None is 0, Active 1 and Show 2, so Active | Show is 3 and each bit is
		/// tested and changed on its own.
		/// </summary>
		None,
		Active,	//アクティブ
		Show	//表示
	}
	//ユーザーインターフェースのタッチ入力状態
	public enum UserInterfaceInputType
	{
		Up,
		Down,
		Left,
		Right,
		Ok,
		Cancel,
		/// <summary>
		/// The only input type Control sends; the element handlers ignore param1 of Input.
		/// </summary>
		Tap,	//タッチ(クリック)
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのベース
	 * ------------------------------------------------------------*/
	public abstract class UserInterfaceBase
	{
		/// <summary>
		/// Bounds are inclusive on all four sides; see InRect.
		/// </summary>
		public int left		= 0;							//矩形領域・左
		public int top		= 0;							//矩形領域・上
		public int right	= 0;							//矩形領域・右
		public int bottom	= 0;							//矩形領域・下
		public string   name = "";							//名前
		public string caption = "";							//表示テキスト
		public UserInterfaceStatus status = UserInterfaceStatus.None;	//表示状態
		/// <summary>
		/// Hears every message this element sends before the element handles it itself; when null,
		/// messages stay with the element.
		/// </summary>
		public UserInterfaceBase owner = null;				//オーナー

		//更新
		public abstract void Update();

		//描画
		public abstract void Draw();

		//メッセージ処理
		public virtual void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			if (message == UserInterfaceMessage.Size) { }
			else if (message == UserInterfaceMessage.Active)
			{
				//非アクティブ
				if (param1 == 0)
				{
					// Only the Active bit changes and Show is kept, so a deactivated element stays
					// visible.
					SetStatus(status & ~UserInterfaceStatus.Active);
				}
				//アクティブ
				else if (param1 == 1)
				{
					SetStatus(status | UserInterfaceStatus.Active);
				}
			}
		}

		//オーナー設定
		public void SetOwner(UserInterfaceBase owner)
		{
			this.owner = owner;
		}
		//表示状態を設定
		public void SetStatus(UserInterfaceStatus status)
		{
			// Returning on an unchanged value keeps repeated calls from sending Status messages.
			if (this.status == status)
			{
				return;
			}
			this.status = status;
			SendMessage(UserInterfaceMessage.Status, 0, 0);
		}
		//矩形領域を設定
		public void SetRect(int left, int top, int right, int bottom)
		{
			if (this.left == left && this.top == top && this.right == right && this.bottom == bottom)
			{
				return;
			}
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
			SendMessage(UserInterfaceMessage.Size, 0, 0);
		}
		//名前を設定
		public void SetName(string name)
		{
			this.name = name;
		}
		//テキストを設定
		public void SetCaption(string caption)
		{
			this.caption = caption;
		}

		//メッセージを発生
		public void SendMessage(UserInterfaceMessage message, int param1, int param2)
		{
			// The owner receives the message first, with this element as sender; then the
			// element's own Message runs, so a button's Command also reaches its own handler,
			// which ignores it.
			if (owner != null)
			{
				//オーナーにメッセージを転送
				owner.Message(message, this, param1, param2);
			}
			//自身のメッセージ処理
			Message(message, this, param1, param2);
		}

		//矩形領域にあるか？
		public virtual bool InRect(int x, int y)
		{
			//矩形領域にあるか？
			if (left <= x && x <= right && top <= y && y <= bottom)
			{
				// Edges count as inside: a rect from x 10 to 110 accepts 101 columns, 10 through
				// 110.
				return true;
			}
			return false;
		}
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのブリッジ
	 * ------------------------------------------------------------*/
	public class UserInterfaceBridge : UserInterfaceBase
	{
		public delegate void MessageBridge(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2);

		/// <summary>
		/// Called after the base handling for every message the bridge receives, so it sees each
		/// element's Command, Status, Size and Active messages.
		/// </summary>
		MessageBridge messageBridge = null;

		//コンストラクタ
		public UserInterfaceBridge(MessageBridge messageBridge)
		{
			this.messageBridge = messageBridge;
		}

		//更新
		public override void Update() { }

		//描画
		public override void Draw() { }

		//メッセージ処理
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			// On Active messages, the base handling changes the bridge's own status, not the
			// sender's.
			base.Message(message, userinterface, param1, param2); //自分のメッセージ処理
			if (messageBridge != null)
			{
				messageBridge(message, userinterface, param1, param2);
			}
		}
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのボタン
	 * ------------------------------------------------------------*/
	public class UserInterfaceButton : UserInterfaceBase
	{
		Texture2D texture = null;		//テクスチャー
		string font = "";            	//フォントファイル名
		/// <summary>
		/// When false, the button is drawn at quarter brightness and ignores Input.
		/// </summary>
		bool enable = true;				//動作中か
		bool blink = false;           	//点滅するか
		/// <summary>
		/// Counts down from 30 after a tap on a blinking button; at 0 the second Command is sent.
		/// </summary>
		int  blinkFrame = 0;          	//経過時間
		Vector4 fontColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);	//フォントの色

		//コンストラクタ
		public UserInterfaceButton() { }

		//更新
		public override void Update()
		{
			//点滅
			if (blinkFrame > 0)
			{
				blinkFrame--;
				//メッセージを送る
				if (blinkFrame == 0)
				{
					// param1 1 marks the end of the blink, so the owner can act after the flash
					// has played.
					SendMessage(UserInterfaceMessage.Command, 1, 0);
				}
			}
		}

		//描画
		public override void Draw()
		{
			GameCore gameCore = GameCore.GetInstance();

			//点滅中
			if (blink && blinkFrame > 0)
			{
				// blinkFrame 30 gives 10 and is skipped; 29 to 27 give 9 and draw; 26 to 24 give 8
				// and are skipped, so the button flashes in 3-frame steps.
				if (blinkFrame / 3 % 2 == 0)
				{
					return;
				}
			}

			//明るさ
			float b = 1.0f;
			if (!enable)
			{
				b = 0.25f;
			}

			gameCore.effectSprite2D.Begin();
			// Stretches the whole texture over the rect; it needs a texture param, because the
			// texture's size is read here.
			gameCore.effectSprite2D.Render(
				EffectSprite2D.BlendMode.Normal,
				texture,
				left, top,
				right, bottom,
				0.0f, 0.0f,
				texture.Width, texture.Height,
				b, b, b, 1.0f);
			gameCore.effectSprite2D.End();

			//テキスト表示位置
			float x = left + (right - left) / 2;
			float y = top + (bottom - top) / 2;

			//テキストの大きさを指定してセンタリング
			float tx = x - gameCore.fontDictionaryUi.GetTextWidth(caption) / 2;
			float ty = y - gameCore.fontDictionaryUi.GetTextHeight(caption) / 2;

			//フォントの文字色
			FontDictionary fontDictionary;
			// font must be a key of gameCore.fontSet; otherwise fontDictionary is null and the
			// next line throws.
			gameCore.fontSet.TryGetValue(font, out fontDictionary);
			// Text colour is dimmed by the same factor as the texture.
			fontDictionary.SetColor(fontColor.X * b, fontColor.Y * b, fontColor.Z * b, fontColor.W);
			//フォント描画
			fontDictionary.Render(tx, ty, caption);
		}

		//メッセージ処理
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			//inputメッセージ
			if (message == UserInterfaceMessage.Input)
			{
				//動作していなければ入力は受け付けない
				if (!enable)
				{
					return;
				}

				//点滅、のため
				if (blink && blinkFrame > 0)
				{
					return;
				}

				//点滅オンならスタート
				if (blink)
				{
					blinkFrame = 30;
				}

				// Sent on every accepted tap, blinking or not; a non-blinking button sends only
				// this param1 0 Command.
				SendMessage(UserInterfaceMessage.Command, 0, 0);
			}
		}

		//テクスチャー設定
		public void SetTexture(string texture)
		{
			GameCore gameCore = GameCore.GetInstance();
			this.texture = gameCore.assetTexture2D.GetAsset(texture);
		}

		//フォント設定
		public void SetFont(string font)
		{
			this.font = font;
		}

		//動作中かを設定
		public void SetEnable(bool enable)
		{
			this.enable = enable;
		}
		//点滅を設定
		public void SetBlink(bool blink)
		{
			this.blink = blink;
		}
		//色設定
		public void SetColor(float r, float g, float b, float a)
		{
			fontColor.X = r;
			fontColor.Y = g;
			fontColor.Z = b;
			fontColor.W = a;
		}
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのゲージ
	 * ------------------------------------------------------------*/
	public class UserInterfaceGauge : UserInterfaceBase
	{
		//コンストラクタ
		public UserInterfaceGauge() { }

		//更新
		public override void Update() { }

		//描画
		public override void Draw()
		{
		}

		//メッセージ処理
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2) { }
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェース管理
	 * ------------------------------------------------------------*/
	public class UserInterfaceManager
	{
		//更新
		public static void Update(List<UserInterfaceBase> listUserInterface)
		{
			//可視状態なら更新
			foreach (UserInterfaceBase userInterface in listUserInterface)
			{
				// Only the Show bit matters; an element that is Active but not shown is skipped.
				if ((userInterface.status & UserInterfaceStatus.Show) != 0)
				{
					userInterface.Update();
				}
			}
		}

		//描画
		public static void Draw(List<UserInterfaceBase> listUserInterface)
		{
			//可視状態なら描画
			foreach (UserInterfaceBase userInterface in listUserInterface)
			{
				if ((userInterface.status & UserInterfaceStatus.Show) != 0)
				{
					userInterface.Draw();
				}
			}
		}

		//操作
		public static void Control(List<UserInterfaceBase> listUserInterface)
		{
			GameCore gameCore = GameCore.GetInstance();
			bool isTouch = false;

			//リストを逆にして順番を更新する
			listUserInterface.Reverse();

			//インターフェースのリストを逆にして操作の際に
			//後から追加したものから操作されるようにする

			//インターフェースを処理
			foreach (TouchData data in gameCore.touchDataList)
			{
				//ステータスがpress(一度だけ)なら処理
				if (data.Status == TouchStatus.Down)
				{
					int x, y;
					gameCore.GetPointer(data.X, data.Y, out x, out y);

					foreach (UserInterfaceBase userInterface in listUserInterface)
					{
						//表示状態なら処理
						if ((userInterface.status & UserInterfaceStatus.Show) != 0)
						{
							//ユーザーインターフェースの矩形領域にあるか？
							if (userInterface.InRect(x, y))
							{
								//クリックメッセージを発行
								userInterface.SendMessage(UserInterfaceMessage.Input, (int)UserInterfaceInputType.Tap, 0);
								//ヒットフラグをオン
								isTouch = true;
								// Only the first visible element hit takes the tap; after the
								// reversal, this is the one drawn on top, which comes last in the
								// normal list.
								break;
							}
						}
					}
					//タッチできたら終了する
					if (isTouch)
					{
						// At most one element is tapped per call; any remaining touches are
						// ignored.
						break;
					}
				}
			}

			//マウスの状態を見てインターフェースを処理
			if (!isTouch)
			{
				// The pointer is tried only when no touch hit anything, so one call sends at most
				// one Input message.
				if (gameCore.pointer.touch)
				{
					int x, y;
					x = gameCore.pointer.x;
					y = gameCore.pointer.y;

					foreach (UserInterfaceBase userInterface in listUserInterface)
					{
						//表示状態なら処理
						if ((userInterface.status & UserInterfaceStatus.Show) != 0)
						{
							//ユーザーインターフェースの矩形領域にあるか？
							if (userInterface.InRect(x, y))
							{
								//クリックメッセージを発行
								userInterface.SendMessage(UserInterfaceMessage.Input, (int)UserInterfaceInputType.Tap, 0);
								//タッチできたら処理を抜ける
								break;
							}
						}
					}
				}
			}

			//リストを逆にして元に戻す
			listUserInterface.Reverse();
		}

		//アクティブ化
		public static void Active(List<UserInterfaceBase> listUserInterface, UserInterfaceBase active)
		{
			foreach (UserInterfaceBase userInterface in listUserInterface)
			{
				//現在のアクティブウインドウを非アクティブ化
				if ((userInterface.status & UserInterfaceStatus.Active) != 0)
				{
					// param1 is 0, since UserInterfaceStatus.None is 0, so the base handler clears
					// the Active bit.
					userInterface.SendMessage(UserInterfaceMessage.Active, (int)UserInterfaceStatus.None, 0); //非アクティブ化
				}
			}

			//リストの後ろに移動
			listUserInterface.Remove(active);
			listUserInterface.Add(active);
			//アクティブ化
			active.SendMessage(UserInterfaceMessage.Active, (int)UserInterfaceStatus.Active, 0);
		}
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのヌル
	 * ------------------------------------------------------------*/
	public class UserInterfaceNull : UserInterfaceBase
	{
		//コンストラクタ
		public UserInterfaceNull() { }

		//更新
		public override void Update() { }

		//描画
		public override void Draw()
		{
		}

		//メッセージ処理
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{
			//inputメッセージ
			if (message == UserInterfaceMessage.Input)
			{
				// It draws nothing, so it acts as an invisible tap area that sends Command with
				// param1 0.
				SendMessage(UserInterfaceMessage.Command, 0, 0);
			}
		}
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのセット
	 * ------------------------------------------------------------*/
	public class UserInterfaceSet
	{
		//シリアライズ用のクラス
		public class UserInterfaceElement
		{
			[XmlAttribute]
			public string type = "";
			[XmlAttribute]
			public string name = "";
			[XmlAttribute]
			public string caption = "";
			[XmlAttribute]
			public int x = 0;
			[XmlAttribute]
			public int y = 0;
			[XmlAttribute]
			public int width = 0;
			[XmlAttribute]
			public int height = 0;
			[XmlAttribute]
			public string param = "";
		}
		private UserInterfaceElement[] userInterface;

		/// <summary>
		/// Set by Active(name) and applied at the start of the next Update, so the list is not
		/// reordered from a message handler while Control iterates it.
		/// </summary>
		private UserInterfaceBase activeReserve = null;	//アクティブ予定

		private List<UserInterfaceBase> list = new List<UserInterfaceBase>();			//リスト
		private Dictionary<string, UserInterfaceBase> dictionary = new Dictionary<string, UserInterfaceBase>();	//ディクショナリ

		//コンストラクタ
		public UserInterfaceSet(string filename)
		{
			//XMLファイルを読み込む
			XmlSerializer serializer = new XmlSerializer(typeof(UserInterfaceElement[]));
			// The XML root must be an array of UserInterfaceElement with fields as attributes; a
			// missing file makes the FileStream constructor throw.
			FileStream file = new FileStream(filename, FileMode.Open, FileAccess.Read);
			userInterface = (UserInterfaceElement[])serializer.Deserialize(file);
			file.Close();

			//ユーザーインターフェースの一時ポインタ
			UserInterfaceBase newInterface = null;

			//XMLから読み込んだ分ユーザーインターフェースを生成
			foreach (UserInterfaceElement element in userInterface)
			{
				//タイプを見て生成
				switch (element.type)
				{
					//ヌル
					case "null":
						UserInterfaceNull userInterfaceNull = new UserInterfaceNull();

						//一時ポインタ化
						newInterface = userInterfaceNull;
						break;
					//テキスト
					case "text":
						UserInterfaceText userInterfaceText = new UserInterfaceText();

						//一時ポインタ化
						newInterface = userInterfaceText;

						//渡されてくるパラメーターの解析
						string[] temp;
						// param holds comma-separated key:value pairs such as
						// font:name,blink:true. Unknown keys are ignored, an entry without a colon
						// makes temp[1] throw, and bool.Parse accepts only true or false, in any
						// letter case.
						string[] param = element.param.Split(',');
						//大きさが0なら処理しない
						if (param.Length > 0)
						{
							foreach (string s in param)
							{
								temp = s.Split(':');
								switch (temp[0])
								{
									//フォント
									case "font":
										userInterfaceText.SetFont(temp[1]);
										break;
									//点滅するか
									case "blink":
										userInterfaceText.SetBlink(bool.Parse(temp[1])); //bool型に変換
										break;
									//文字寄せ位置
									case "align":
										if (temp[1] == "left") userInterfaceText.SetAlign(UserInterfaceText.Align.Left);
										else if (temp[1] == "right") userInterfaceText.SetAlign(UserInterfaceText.Align.Right);
										else if (temp[1] == "center") userInterfaceText.SetAlign(UserInterfaceText.Align.Center);
										break;
									//フォントの色
									case "color":
										float r, g, b, a;
										GetColor(temp[1], out r, out g, out b);
										a = 1.0f;
										userInterfaceText.SetColor(r, g, b, a);
										break;
								}
							}
						}
						break;
					//ボタン
					case "button":
						UserInterfaceButton userInterfaceButton = new UserInterfaceButton();

						//一時ポインタ化
						newInterface = userInterfaceButton;

						//渡されてくるパラメーターの解析
						param = element.param.Split(',');
						// param and temp come from the text case: a switch block is one scope, so
						// they are reused here and assigned before use.
						if (param.Length > 0)
						{
							foreach (string s in param)
							{
								temp = s.Split(':');
								switch (temp[0])
								{
									//テクスチャー
									case "texture":
										userInterfaceButton.SetTexture(temp[1]);
										break;
									//フォント
									case "font":
										userInterfaceButton.SetFont(temp[1]);
										break;
									//点滅するか
									case "blink":
										userInterfaceButton.SetBlink(bool.Parse(temp[1])); //bool型に変換
										break;
									//フォントの色
									case "color":
										float r, g, b, a;
										GetColor(temp[1], out r, out g, out b);
										a = 1.0f;
										userInterfaceButton.SetColor(r, g, b, a);
										break;
								}
							}
						}
						break;
					// Elements of any other type are skipped.
					default:
						continue;
				}

				//データを入力
				newInterface.SetRect(
							element.x, element.y,
							element.x + element.width, element.y + element.height);
				newInterface.SetName(element.name);
				newInterface.SetCaption(element.caption);
				// Every created element starts shown, and its rect spans x to x+width and y to
				// y+height; no owner is set yet, so these calls reach only the element itself.
				newInterface.SetStatus(UserInterfaceStatus.Show);

				//リスト、ディクショナリに格納
				list.Add(newInterface);
				// Dictionary.Add throws on a second element with the same name, so names must be
				// unique in the XML.
				dictionary.Add(element.name, newInterface);
			}
		}

		//更新
		public void Update()
		{
			//アクティブ化予定があるなら
			if (activeReserve != null)
			{
				// Applied before updating, so the reordered list is already in effect for this
				// frame's Update, Draw and Control.
				UserInterfaceManager.Active(list, activeReserve);
				activeReserve = null;
			}
			UserInterfaceManager.Update(list);
		}

		//描画
		public void Draw()
		{
			UserInterfaceManager.Draw(list);
		}

		//操作
		public void Control()
		{
			UserInterfaceManager.Control(list);
		}

		//オーナー設定
		public void SetOwner(UserInterfaceBase owner)
		{
			foreach (UserInterfaceBase userInterface in list)
			{
				// All elements report to the same owner, replacing any earlier one; passing null
				// detaches them all.
				userInterface.SetOwner(owner);
			}
		}

		//指定したユーザーインタフェースの表示状態を設定
		public void SetStatus(string name, UserInterfaceStatus status)
		{
			UserInterfaceBase userInterface = GetUserInterface(name);
			// name must exist: GetUserInterface returns null for an unknown name, and the call on
			// it would then throw.
			userInterface.SetStatus(status);
		}

		//アクティブ化
		public void Active(string name)
		{
			// Only records the request; see activeReserve.
			activeReserve = GetUserInterface(name);
		}

		//ユーザーインターフェース取得
		public UserInterfaceBase GetUserInterface(string name)
		{
			UserInterfaceBase userInterface;
			if (dictionary.TryGetValue(name, out userInterface))
			{
				return userInterface;
			}
			return null;
		}
		//ユーザーインターフェースリスト取得
		public List<UserInterfaceBase> GetUserInterfaceSet()
		{
			// Returns the live list, so changes made by the caller alter update, draw and hit-test
			// order.
			return list;
		}

		//指定した表示色に変換
		private void GetColor(string colorName, out float r, out float g, out float b)
		{
			// An unknown or empty colour name leaves white, 1,1,1; the callers set alpha to 1.
			r = 1.0f;
			g = 1.0f;
			b = 1.0f;
			if (colorName == "black") { r = 0.0f; g = 0.0f; b = 0.0f; }
			else if (colorName == "white") { r = 1.0f; g = 1.0f; b = 1.0f; }
			else if (colorName == "darkgray") { r = 0.25f; g = 0.25f; b = 0.25f; }
			else if (colorName == "lightgray") { r = 0.75f; g = 0.75f; b = 0.75f; }
			else if (colorName == "darkred") { r = 0.75f; g = 0.0f; b = 0.0f; }
			else if (colorName == "lightred") { r = 1.0f; g = 0.5f; b = 0.5f; }
			else if (colorName == "darkgreen") { r = 0.0f; g = 0.75f; b = 0.0f; }
			else if (colorName == "lightgreen") { r = 0.5f; g = 1.0f; b = 0.5f; }
			else if (colorName == "darkblue") { r = 0.0f; g = 0.0f; b = 0.75f; }
			else if (colorName == "lightblue") { r = 0.5f; g = 0.5f; b = 1.0f; }
		}
	}

	/*--------------------------------------------------------------
	 * ユーザーインターフェースのテキスト
	 * ------------------------------------------------------------*/
	public class UserInterfaceText : UserInterfaceBase
	{
		/*定義*/
		public enum Align
		{
			Left,	//左寄せ
			Right,	//右寄せ
			Center,	//中央寄せ
		};

		private string font = "";			//フォントファイル名
		private Align align = Align.Left;	//左右の寄せ位置
		private bool blink = false;			//点滅するか
		/// <summary>
		/// Cycles from 0 to 119 while blinking; Draw skips 60 to 119, so the text shows for 60
		/// frames and hides for 60.
		/// </summary>
		private int  blinkFrame = 0;        //経過時間
		private Vector4 fontColor = new Vector4(1.0f, 1.0f, 1.0f, 1.0f);	//フォントの色

		//コンストラクタ
		public UserInterfaceText() { }

		//更新
		public override void Update()
		{
			if (blink)
			{
				blinkFrame++;
				blinkFrame %= 120;
			}
		}

		//描画
		public override void Draw()
		{
			GameCore gameCore = GameCore.GetInstance();

			//点滅中
			if (blink)
			{
				if (blinkFrame / 60 == 1)
				{
					return;
				}
			}

			//テキスト表示位置
			float x = left + (right - left) / 2;

			float tx = 0.0f, ty = 0.0f;
			// Text is top-aligned; only x is used, for centring.
			ty = top;

			//文字寄せ
			if (align == Align.Left)
			{
				tx = left;
			}
			else if (align == Align.Right)
			{
				tx = right - gameCore.fontDictionaryUi.GetTextWidth(caption);
			}
			else if (align == Align.Center)
			{
				tx = x - gameCore.fontDictionaryUi.GetTextWidth(caption) / 2;
			}

			//フォントの文字色
			FontDictionary fontDictionary;
			// font must be a key of gameCore.fontSet, as for buttons.
			gameCore.fontSet.TryGetValue(font, out fontDictionary);
			fontDictionary.SetColor(fontColor.X, fontColor.Y, fontColor.Z, fontColor.W);
			//フォント描画
			fontDictionary.Render(tx, ty, caption);
		}

		//メッセージ処理
		public override void Message(UserInterfaceMessage message, UserInterfaceBase userinterface, int param1, int param2)
		{

		}

		//フォント設定
		public void SetFont(string font)
		{
			this.font = font;
		}
		//左右の寄せ位置を設定
		public void SetAlign(Align align)
		{
			this.align = align;
		}
		//点滅を設定
		public void SetBlink(bool blink)
		{
			this.blink = blink;
		}
		//色設定
		public void SetColor(float r, float g, float b, float a)
		{
			fontColor.X = r;
			fontColor.Y = g;
			fontColor.Z = b;
			fontColor.W = a;
		}

		//タッチ判定しない
		public override bool InRect(int x, int y)
		{
			// Returning false means Control never hits text, so taps go to elements beneath it;
			// its empty Message also skips the base Active handling.
			return false;
		}
	}
}
