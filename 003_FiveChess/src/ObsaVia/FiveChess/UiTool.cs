/*
 * Applies configured images, button sprites, text content and text styles to Unity UI components.
 * Lookups by name go through EbLoadAssetTool, while SetBtn reads file paths from
 * EbConfigTool.assetConfigModel and loads them with LoadTool.LoadSprite. The setters skip null
 * components and empty names, and a lookup that returns nothing leaves the component's current
 * value in place. SetText and SetTextValueAndStyle apply the style first and then the content
 * through SetTextValue.
 */
using ObsaVia.FiveChess.Game.MainLoop;
using UnityEngine;
using UnityEngine.UI;

namespace ObsaVia.FiveChess
{
    public class UiTool
    {
        /// <summary>
        /// 设置图片
        /// </summary>
        /// <param name="imageName"></param>
        /// <param name="image"></param>
        public static void SetImage(Image image, string imageName)
        {
            if (string.IsNullOrEmpty(imageName) || image == null)
            {
                return;
            }
            else
            {
                // A null sprite from the lookup keeps the image's current sprite.
                Sprite sprite = EbLoadAssetTool.GetImage(imageName);
                if (sprite != null)
                {
                    image.sprite = sprite;
                }
            }
        }

        /// <summary>
        /// 替换按钮的图片
        /// </summary>
        /// <param name="image"></param>
        /// <param name="sprite"></param>
        public static void SetImageSprite(Image image, Sprite sprite)
        {
            if (image != null && sprite != null)
            {
                image.sprite = sprite;
            }
        }

        /// <summary>
        /// 设置按钮,根据象棋类型 设置不同风格的按钮
        /// </summary>
        /// <param name="btn"></param>
        /// <param name="normalName"></param>
        /// <param name="selectName"></param>
        /// <param name="text"></param>
        /// <param name="textName"></param>
        public static void SetBtn(Button btn, AssetsImageType normalName, AssetsImageType selectName, Text text = null, AssetsTextType textName = AssetsTextType.None)
        {
            if (btn != null)
            {
                //指定为动画状态
                btn.transition = Selectable.Transition.SpriteSwap;
                // SpriteState is a struct, so this is a copy. It is edited and then written back
                // to btn.spriteState at the end; without that write the button would not change.
                SpriteState spriteState = btn.spriteState;

                // The select image supplies both the pressed and the highlighted sprite; if it
                // fails to load, those two keep their previous values.
                Sprite selectSprite = LoadTool.LoadSprite(EbConfigTool.assetConfigModel.GetImageData(selectName).assetPath);
                if (selectSprite != null)
                {
                    spriteState.pressedSprite = selectSprite;
                    //鼠标悬停时，光标会置于控件之上，
                    //这个状态出露，状态是highlighted；
                    spriteState.highlightedSprite = selectSprite;
                }

                //transition="SpriteSwap"才可以使用
                Sprite normalSprite = LoadTool.LoadSprite(EbConfigTool.assetConfigModel.GetImageData(normalName).assetPath);
                if (normalSprite != null)
                {
                    // The normal image serves as both the resting sprite and the disabled sprite.
                    btn.image.sprite = normalSprite;
                    spriteState.disabledSprite = normalSprite;
                }

                //定义按钮的状态
                btn.spriteState = spriteState;
            }
            // Runs even when btn is null. With the default AssetsTextType.None it returns at once,
            // so text may be null in that case.
            LoadTool.SetTextFont(text, textName);
        }

        /// <summary>
        /// 设置文本,有的有预设风格
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textName"></param>
        public static void SetText(Text text, string textName)
        {
            if (text != null && !string.IsNullOrEmpty(textName))
            {
                EbTxtModel ebTxtModel = EbLoadAssetTool.GetTextModel(textName);

                if (ebTxtModel != null)
                {
                    ebTxtModel.SetTextStyle(text);
                }

                // The content is looked up under the same name as the style.
                var textStr = EbLoadAssetTool.GetText(textName);
                SetTextValue(text, textStr);
            }
        }

        /// <summary>
        /// 设置文本,单独有文本属性但是 样式固定
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textName"></param>
        public static void SetTextValueAndStyle(Text text,string textValue, string textName)
        {
            if (text != null && !string.IsNullOrEmpty(textName))
            {
                EbTxtModel ebTxtModel = EbLoadAssetTool.GetTextModel(textName);

                if (ebTxtModel != null)
                {
                    ebTxtModel.SetTextStyle(text);
                }

                SetTextValue(text, textValue);
            }
        }

        /// <summary>
        /// 直接设置文本值
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textValue"></param>
        public static void SetTextValue(Text text, string textValue)
        {
            if (string.IsNullOrEmpty(textValue) ||
               text == null)
            {
                return;
            }

            // Turns each literal backslash followed by n into a real line break. An empty value
            // returns early and leaves the existing text unchanged.
            text.text = textValue.Replace("\\n", "\n");
        }

        /// <summary>
        /// 设置文本样式
        /// </summary>
        /// <param name="text"></param>
        /// <param name="textName"></param>
        public static void SetTextStyle(Text text, string textName)
        {
            if (text != null && !string.IsNullOrEmpty(textName))
            {
                EbTxtModel ebTxtModel = EbLoadAssetTool.GetTextModel(textName);

                if (ebTxtModel != null)
                {
                    ebTxtModel.SetTextStyle(text);
                }
            }
        }
    }
}
