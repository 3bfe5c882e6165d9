/*
 * Plays a frame-by-frame sprite animation on this object's Image, then puts the AI logo back.
 * PlayBrow takes the frame data for a toast type from the asset config and shows the first frame.
 * Update advances frames by accumulated time and replays the sequence until the loop count is
 * reached, then pauses and reloads the logo from the path read in Awake; Stop pauses and restores
 * the logo at once.
 */
using ObsaVia.FiveChess.Game.Model;
using ObsaVia.FiveChess.Logic;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ObsaVia.FiveChess
{
    public class AnimationController : MonoBehaviour
    {

        Image _imgAI;
        BrowAnimModel data;
        AiToastType type = AiToastType.None;
        bool isPause = true;//动画是否暂停
        int loopTimes = 0;//循环次数
        float animTimer = 0;//计时器
        double waitTime = 0;//每帧间隔
        int index = 1;//帧数
        string path;
        protected void Awake()
        {
            _imgAI = gameObject.GetComponent<Image>();
            path = EbConfigTool.assetConfigModel.GetPath(EbConfigTool.assetConfigModel.aiData.logo.assetGuid);
        }
        void Update()
        {
            if (data == null || type == AiToastType.None || isPause) return;
            animTimer += Time.deltaTime;
            if (animTimer >= waitTime)
            {
                animTimer = 0;
                // index counts shown frames from 1, and each frame is held for its own listTimes
                // entry, so listSprites needs at least as many entries. E.g. times 0.1, 0.2 and
                // 0.3 with loop 2: one pass takes 0.6 s, the sequence plays twice, then stops;
                // loop 0 repeats forever.
                if (index < data.listTimes.Count)
                {
                    index++;
                    waitTime = data.listTimes[index - 1];
                    _imgAI.sprite = data.listSprites[index - 1];
                }
                else
                {
                    loopTimes++;
                    if (data.loop == 0 || loopTimes < data.loop)//无限循环或者次数未达到
                    {
                        PlayFirst();
                    }
                    else
                    {
                        isPause = true;
                        LoadTool.SetLogoByUrl(_imgAI, path);
                    }
                }
            }
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="type"></param>
        public void PlayBrow(AiToastType type)
        {
            isPause = false;
            this.type = type;
            loopTimes = 0;
            animTimer = 0;
            FeedbackModel model = null;
            // The feedback map must hold the enum's name as a key; otherwise model stays null and
            // reading animData throws.
            EbConfigTool.assetConfigModel.aiData.feedback.TryGetValue(type.ToString(), out model);
            data = model.animData;
            PlayFirst();
        }

        public void Stop()
        {
            isPause = true;
            if (_imgAI != null)
            {
                LoadTool.SetLogoByUrl(_imgAI, path);
            }
        }

        void PlayFirst()
        {
            if (data==null) return;
            index = 1;
            waitTime = data.listTimes[0];
            if(_imgAI==null)
                _imgAI = gameObject.GetComponent<Image>();
            _imgAI.sprite = data.listSprites[0];
        }

    }
}
