/*
 * Loads chess piece templates, their animation clips, line effects and audio clips from asset
 * bundles listed in EbConfigTool.assetConfigModel, then plays animations, particle effects and
 * sounds on request. InitChessData and LoadAudios fill the static fields and DicAudios that the
 * Play methods read. When a template, component, clip or key is absent, the Play methods return
 * without playing. The shared _isSettlement flag, set by ShowChessResultAnimation and cleared by
 * ResetAnimation, holds pieces in their result animations. Two mute flags, both set by
 * SetAudioStatus, gate the background, effect and AI sounds.
 */
using System;
using System.Collections.Generic;
using ObsaVia.FiveChess.Game.Audio;
using ObsaVia.FiveChess.Game.Model;
using ObsaVia.FiveChess.Logic;
using ObsaVia.FiveChess.Logic.AI;
using UnityEngine;

namespace ObsaVia.FiveChess.Game.MainLoop
{
    public static class MainLoopResource
    {
        /// <summary>
        /// Templates instantiated by DownloadChess from the first and second chessDatas entries.
        /// They stay null when the config has fewer than two entries or an asset is missing.
        /// </summary>
        public static GameObject BlackChess;
        public static GameObject WhiteChess;
        
        /// <summary>
        /// Clips are keyed by audio config name, or by feedback name plus "sound1", "sound2" or
        /// "sound3", exactly as LoadAudios adds them.
        /// </summary>
        public static readonly Dictionary<string, AudioClip> DicAudios = new Dictionary<string, AudioClip>();
        /// <summary>
        /// Assets keyed by bundle path or StreamingAssets file name. GetAssetData only reads it,
        /// while GetAssetDataForStreamingAssets reads it and adds to it.
        /// </summary>
        public static readonly Dictionary<string, UnityEngine.Object> DicData = new Dictionary<string, UnityEngine.Object>();

        /// <summary>
        /// True from ShowChessResultAnimation until ResetAnimation. While it is set,
        /// PlayChessAnimation ignores Drop, Hover and Idle, and StopAnimation does nothing.
        /// </summary>
        private static bool _isSettlement = false;
        private static bool _musicClose;
        private static bool _audioClose;
        /// <summary>
        /// Effect templates for lines of three, four and five, taken from effects[0] to effects[2].
        /// ShowChessEffect picks one by line length.
        /// </summary>
        public static GameObject Effect3;
        public static GameObject Effect4;
        public static GameObject Effect5;

        public static void InitChessData()
        {
            DownloadChess();
        }

        /// <summary>
        /// Builds the two piece templates and attaches their clips only when at least two chess
        /// entries exist. It builds the three effect templates only when at least three effect
        /// entries exist, and the early return skips just the effects.
        /// </summary>
        private static void DownloadChess()
        {
            if (EbConfigTool.assetConfigModel.chessDatas.Length >= 2)
            {
                BlackChess = CreateItem(GetAssetData(EbConfigTool.assetConfigModel.chessDatas[0].resource.assetGuid) as GameObject);
                WhiteChess = CreateItem(GetAssetData(EbConfigTool.assetConfigModel.chessDatas[1].resource.assetGuid) as GameObject);

                SetAnimations(BlackChess, EbConfigTool.assetConfigModel.chessDatas[0]);
                SetAnimations(WhiteChess, EbConfigTool.assetConfigModel.chessDatas[1]);
            }

            if (EbConfigTool.assetConfigModel.effects.Length < 3) return;

            Effect3 = CreateItem(GetAssetData(EbConfigTool.assetConfigModel.effects[0].assetGuid) as GameObject);
            Effect4 = CreateItem(GetAssetData(EbConfigTool.assetConfigModel.effects[1].assetGuid) as GameObject);
            Effect5 = CreateItem(GetAssetData(EbConfigTool.assetConfigModel.effects[2].assetGuid) as GameObject);
        }


        /// <summary>
        /// Starts one clip load per audio entry plus three per feedback entry, and reports progress
        /// as finished loads over that total. For example, 4 audios and 2 feedbacks give a total of
        /// 10, so the fifth finished load reports 0.5 and the last reports 1. With no entries,
        /// nothing loads and action is never called. DicAudios.Add throws on a key already present,
        /// as a repeat call over the same config would produce.
        /// </summary>
        public static void LoadAudios(Action<float> action)
        {
            var total = EbConfigTool.assetConfigModel.audios.Count +
                        EbConfigTool.assetConfigModel.aiData.feedback.Count * 3;
            var count = 0;
            
            foreach (var item in EbConfigTool.assetConfigModel.audios)
            {
                var path = EbConfigTool.assetConfigModel.GetPath(item.Value.assetGuid);

                LoadTool.LoadAudioClip(path, clip =>
                {
                    DicAudios.Add(item.Key, clip);
                    count++;
                    action?.Invoke(count * 1f / total);
                });
            }

            foreach (var item in EbConfigTool.assetConfigModel.aiData.feedback)
            {
                var path1 = EbConfigTool.assetConfigModel.GetPath(item.Value.sound1.assetGuid);

                LoadTool.LoadAudioClip(path1, clip =>
                {
                    // The suffix keeps an entry's three sounds apart in one dictionary.
                    // PlayAiAudio must be given the same composed key.
                    DicAudios.Add(item.Key + "sound1", clip);
                    count++;
                    action?.Invoke(count * 1f / total);
                });
                
                var path2 = EbConfigTool.assetConfigModel.GetPath(item.Value.sound2.assetGuid);

                LoadTool.LoadAudioClip(path2, clip =>
                {
                    DicAudios.Add(item.Key + "sound2", clip);
                    count++;
                    action?.Invoke(count * 1f / total);
                });
                
                var path3 = EbConfigTool.assetConfigModel.GetPath(item.Value.sound3.assetGuid);

                LoadTool.LoadAudioClip(path3, clip =>
                {
                    DicAudios.Add(item.Key + "sound3", clip);
                    count++;
                    action?.Invoke(count * 1f / total);
                });
            }
        }

        /// <summary>
        /// Instantiates the template far from the board, then unloads every open bundle with false.
        /// This frees the bundle files but keeps loaded assets and the new instance alive, so later
        /// loads can open those bundles again.
        /// </summary>
        private static GameObject CreateItem(GameObject gm)
        {
            if (gm == null)
                return null;

            var tmp = UnityEngine.Object.Instantiate(gm, new Vector3(10000, 10000, 10000), Quaternion.identity);
            UnityEngine.AssetBundle.UnloadAllAssetBundles(false);

            return tmp;
        }

        /// <summary>
        /// Registers up to six clips on the model's Animation component, adding the component if
        /// absent, under the names ChessAnimationName.GetName produces. actionLost is stored as
        /// "Failure" and actionDraw as "Dogfall". Each clip is copied with Instantiate before the
        /// bundles are unloaded.
        /// </summary>
        private static void SetAnimations(GameObject chess, ChessDataModel data)
        {
            if (chess == null)
                return;

            // The model is the first child when one exists, otherwise the root. PlayChessAnimation
            // and StopAnimation resolve the same object, so the registered clips and the later
            // lookups meet.
            GameObject child = chess;
            if(chess.transform.childCount > 0)
            {
                child = chess.transform.GetChild(0).gameObject;
            }

            var com = child.GetComponent<Animation>();

            if (com == null)
            {
                com = child.AddComponent<Animation>();
            }

            var clip0 = GetAssetData(data.actionDrop.assetGuid) as AnimationClip;
            if (clip0 != null)
            {
                com.AddClip(UnityEngine.Object.Instantiate(clip0), "Drop");
                AssetBundle.UnloadAllAssetBundles(false);
            }
            
            var clip1 = GetAssetData(data.actionIdle.assetGuid) as AnimationClip;
            if (clip1 != null)
            {
                com.AddClip(UnityEngine.Object.Instantiate(clip1), "Idle");
                AssetBundle.UnloadAllAssetBundles(false);
            }

            var clip2 = GetAssetData(data.actionHover.assetGuid) as AnimationClip;
            if (clip2 != null)
            {
                com.AddClip(UnityEngine.Object.Instantiate(clip2), "Hover");
                AssetBundle.UnloadAllAssetBundles(false);
            }

            var clip3 = GetAssetData(data.actionVictory.assetGuid) as AnimationClip;
            if (clip3 != null)
            {
                com.AddClip(UnityEngine.Object.Instantiate(clip3), "Victory");
                AssetBundle.UnloadAllAssetBundles(false);
            }

            var clip4 = GetAssetData(data.actionLost.assetGuid) as AnimationClip;
            if (clip4 != null)
            {
                com.AddClip(UnityEngine.Object.Instantiate(clip4), "Failure");
                AssetBundle.UnloadAllAssetBundles(false);
            }

            var clip5 = GetAssetData(data.actionDraw.assetGuid) as AnimationClip;
            if (clip5 != null)
            {
                com.AddClip(UnityEngine.Object.Instantiate(clip5), "Dogfall");
                AssetBundle.UnloadAllAssetBundles(false);
            }
        }
        
        /// <summary>
        /// Returns a DicData entry stored under the guid's path if there is one. Otherwise it loads
        /// the bundle at that path and returns the first asset whose runtime type name is exactly
        /// AnimationClip or GameObject. It returns null for an empty guid, a bundle that fails to
        /// load, or a bundle holding neither type.
        /// </summary>
        private static UnityEngine.Object GetAssetData(string guid)
        {
            if (string.IsNullOrEmpty(guid)) return null;

            var path = EbConfigTool.assetConfigModel.GetPath(guid);

            UnityEngine.Object data;
            if (DicData.TryGetValue(path, out data))
            {
                return data;
            }
            
            var tmp = UnityEngine.AssetBundle.LoadFromFile(path);
            // Starting empty lets a failed bundle load fall through the loop to null.
            var objs = new UnityEngine.Object[] { };
            if (tmp != null)
            {
                objs = tmp.LoadAllAssets();
            }
            
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].GetType().Name.Equals("AnimationClip") || objs[i].GetType().Name.Equals("GameObject"))
                {
                    return objs[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Loads a bundle by file name from StreamingAssets, caches its first asset under that name
        /// in DicData and returns it. Later calls with the same name are served from the cache
        /// without opening the file.
        /// </summary>
        private static UnityEngine.Object GetAssetDataForStreamingAssets(string name)
        {
            UnityEngine.Object data;
            if (DicData.TryGetValue(name, out data))
            {
                return data;
            }

            var path = Application.streamingAssetsPath + "/" + name;
            var tmp = UnityEngine.AssetBundle.LoadFromFile(path);
            var objs = tmp.LoadAllAssets();


            DicData.Add(name, objs[0]);

            return objs[0];
        }
        
        /// <summary>
        /// 重置动画状态
        /// </summary>
        public static void ResetAnimation()
        {
            // Clearing the flag lets Drop, Hover and Idle play, and lets StopAnimation act again,
            // after a result display.
            _isSettlement = false;
        }

        /// <summary>
        /// Plays the named clip on the piece's model, looping or playing once depending on isLoop.
        /// It logs an error and returns when the model has no Animation component or no clip of
        /// that name, which happens when SetAnimations found no asset for it.
        /// </summary>
        public static void PlayChessAnimation(GameObject chess, ChessAnimationName.Name name, bool isLoop)
        {
            if (chess == null)
                return;

            // During settlement, Drop, Hover and Idle requests are dropped so that the result
            // clips stay on screen. Victory, Failure and Dogfall still pass.
            if (_isSettlement)
            {
                switch (name)
                {
                    case ChessAnimationName.Name.Drop:
                    case ChessAnimationName.Name.Hover:
                    case ChessAnimationName.Name.Idle:
                        return;
                }
            }

            GameObject child = chess;
            if(chess.transform.childCount > 0)
            {
                child = chess.transform.GetChild(0).gameObject;
            }

            //获取棋子上的动画组件
            var com = child.GetComponent<Animation>();
            if (com == null)
            {
                Debug.LogError("-->>动画组件不存在 ");
                return;
            }

            var strName = ChessAnimationName.GetName(name);
            if (com[strName] == null)
            {
                Debug.LogError("-->>动画不存在 " + strName);
                return;
            }
            else
            {
                com[strName].wrapMode = isLoop ? WrapMode.Loop : WrapMode.Once;
                com.Play(strName);
            }
        }
        
        /// <summary>
        /// Stops every clip on the piece's model. It does nothing for a null piece or during
        /// settlement.
        /// </summary>
        public static void StopAnimation(GameObject chess)
        {
            if(chess == null) 
                return;

            if (_isSettlement)
                return;

            GameObject child = chess;
            if(chess.transform.childCount > 0)
            {
                child = chess.transform.GetChild(0).gameObject;
            }

            //获取棋子上的动画组件
            var com = child.GetComponent<Animation>();
            if (com == null)
            {
                Debug.LogError("-->>动画组件不存在 ");
                return;
            }

            com.Stop();
        }

        /// <summary>
        /// Coroutine that waits two seconds and then loops Idle, so it has to be started through a
        /// MonoBehaviour's StartCoroutine. If settlement began during the wait, the Idle request is
        /// ignored.
        /// </summary>
        public static System.Collections.IEnumerator PlayChessIdleAnimation(bool isBlack, GameObject chess)
        {
            yield return new WaitForSeconds(2.0f);
            PlayChessAnimation(chess, ChessAnimationName.Name.Idle, true);
        }
        
        /// <summary>
        /// The piece model is the first child of the cross point's object. Returns null for a null
        /// cross point or one without children.
        /// </summary>
        private static GameObject GetChessModelObject(CrossPoint crossPoint)
        {
            if (crossPoint == null || crossPoint.gameObject.transform.childCount == 0)
            {
                return null;
            }
            
            var chess = crossPoint.gameObject.transform.GetChild(0).gameObject;
            return chess == null ? null : chess;
        }


        /// <summary>
        /// Sets the settlement flag, then gives every human and every computer piece on the board a
        /// looping result clip. playerResult 0 plays Victory for the player and Failure for the
        /// computer, 1 plays the reverse, and any other value plays Dogfall for both.
        /// </summary>
        public static void ShowChessResultAnimation(int playerResult, Ai ai, ChessType pcChessType)
        {
            _isSettlement = true;
            
            var playerResultAnim = ChessAnimationName.Name.Dogfall;
            var pcResultAnim = ChessAnimationName.Name.Dogfall;
            if (playerResult == 0)
            {
                playerResultAnim = ChessAnimationName.Name.Victory;
                pcResultAnim = ChessAnimationName.Name.Failure;
            }
            else if (playerResult == 1)
            {
                playerResultAnim = ChessAnimationName.Name.Failure;
                pcResultAnim = ChessAnimationName.Name.Victory;
            }

            // Each position is an index pair passed to GetCross as pos[0], pos[1]. Crosses that
            // hold no model are skipped.
            var humChessPositions = ai.GetAllNotEmptyBoard(Role.Hum);
            foreach (var pos in humChessPositions)
            {
                var tmp = GetChessModelObject(BoardBehaviour.Instance().GetCross(pos[0], pos[1]));
                if (tmp == null) continue;
                
                StopAnimation(tmp);
                PlayChessAnimation(tmp, playerResultAnim, true);
            }

            var pcChessPositions = ai.GetAllNotEmptyBoard(Role.Com);
            foreach (var pos in pcChessPositions)
            {
                var tmp = GetChessModelObject(BoardBehaviour.Instance().GetCross(pos[0], pos[1]));
                if (tmp == null) continue;
                
                StopAnimation(tmp);
                PlayChessAnimation(tmp, pcResultAnim, true);
            }
        }

        /// <summary>
        /// 展示五子特效
        /// </summary>
        /// <param name="direction">方向，1-垂直，2-水平，3-左斜，4-右斜</param>
        /// <param name="crossPosList">三子、四子、五子的坐标点，以五子的坐标点为准</param>
        public static float ShowChessEffect(int direction, List<int[]> crossPosList)
        {
            // A null or empty list logs an error, and every path returns 0.
            if (crossPosList == null || crossPosList.Count == 0)
            {
                Debug.LogError("展示特效, crossPosList 不能为空");
                return 0.0f;
            }

            // A line of three or four shows its effect and sound only when the matching text entry
            // reads "true" in any letter case. A line of five always shows them, and any other
            // count does nothing.
            switch (crossPosList.Count)
            {
                case 3:
                    var txt3 = EbConfigTool.assetConfigModel.GetTextData(AssetsTextType.TxtThreeEffect);
                    if(txt3 != null && txt3.text.ToLower().Equals("true"))
                    {
                        PlayEffectAudio(AssetsAudioType.AudioEffect);
                        PlayEffect(direction, crossPosList, Effect3);
                    }
                    return 0.0f;
                case 4:
                    var txt4 = EbConfigTool.assetConfigModel.GetTextData(AssetsTextType.TxtFourEffect);
                    if (txt4 != null && txt4.text.ToLower().Equals("true"))
                    {
                        PlayEffectAudio(AssetsAudioType.AudioEffect);
                        PlayEffect(direction, crossPosList, Effect4);
                    }
                    return 0.0f;
                case 5:
                    PlayEffectAudio(AssetsAudioType.AudioEffect);
                    PlayEffect(direction, crossPosList, Effect5);
                    return 0.0f;
            }

            return 0.0f;
        }
        
        /// <summary>
        /// Moves the effect to the cross at the first coordinate, sets its height to 0.02 while
        /// keeping x and z, turns it along the line, and plays it together with its child systems.
        /// Direction 1 yaws 90, 2 yaws 0, 3 yaws -45 and 4 yaws 45, each with a 180 roll; any other
        /// value keeps the previous rotation. Nothing plays for an empty list, a missing effect or
        /// particle system, or a cross GetCross does not return.
        /// </summary>
        private static void PlayEffect(int direction,List<int[]> cross, GameObject effect)
        {
            if (cross.Count < 1 || effect == null)
                return;

            var particle = effect.GetComponent<ParticleSystem>();
            if (particle == null) return;
            
            var pos = BoardBehaviour.Instance().GetCross(cross[0][0], cross[0][1]);
            if (pos == null) return;

            effect.transform.position = pos.transform.position;
            effect.transform.localPosition = new Vector3(effect.transform.localPosition.x, 0.02f, effect.transform.localPosition.z);

            if (direction == 1)
            {
                effect.transform.eulerAngles = new Vector3(0, 90, 180);
            } else if (direction == 2)
            {
                effect.transform.eulerAngles = new Vector3(0, 0, 180);
            }
            else if(direction == 3)
            {
                effect.transform.eulerAngles = new Vector3(0, -45, 180);
            } else if(direction == 4)
            {
                effect.transform.eulerAngles = new Vector3(0, 45, 180);
            }
            
            particle.Play(true);
        }
        
        /// <summary>
        /// A single switch mutes or unmutes the background music and the effect and AI sounds
        /// together.
        /// </summary>
        public static void SetAudioStatus(bool close)
        {
            _musicClose = close;
            _audioClose = close;
        }
        
        /// <summary>
        /// 播放背景声音
        /// </summary>
        public static void PlayBackgroundAudio(AssetsAudioType type)
        {
            // The key is the enum member name, the same string used by the audios config and by
            // DicAudios. An undefined value gives a null name and returns early.
            if (_musicClose)
                return;

            var key = System.Enum.GetName(typeof(AssetsAudioType), type);
            if (string.IsNullOrEmpty(key) || key.Length == 0)
                return;

            AudioClip clip;
            // When no clip is loaded, clip stays null and is still passed on to PlayAudio.
            DicAudios.TryGetValue(key, out clip);
            float volume = 1;
            ImageItemModel imageItemModel;
            EbConfigTool.assetConfigModel.audios.TryGetValue(key, out imageItemModel);
            // Entries whose asset guid equals either of two fixed guids play at volume 0.3, and
            // all others play at 1.
            if (imageItemModel != null && (imageItemModel.assetGuid.Equals("02f530d0-ce80-4ee4-9622-a628428cca64") ||
                                           imageItemModel.assetGuid.Equals("ef0d3954-566a-45a9-b469-5d125b90cf3e")))
            {
                volume = 0.3f;
            }
            
            BackgroundAudioBehaviour.Instance().PlayAudio(clip, volume);
        }
        
        /// <summary>
        /// 暂停背景声音
        /// </summary>
        public static void PauseBackgroundAudio()
        {
            BackgroundAudioBehaviour.Instance().PauseAudio();
        }

        /// <summary>
        /// 播放特效声音
        /// </summary>
        public static float PlayEffectAudio(AssetsAudioType type)
        {
            // Returns EffectAudioBehaviour.PlayAudio's value, or 0 when effects are muted, the
            // type has no name, or no clip is loaded for it.
            if (_audioClose) return 0.0f;
            
            var key = System.Enum.GetName(typeof(AssetsAudioType), type);
            if (string.IsNullOrEmpty(key) || key.Length == 0)
                return 0.0f;

            AudioClip clip;
            DicAudios.TryGetValue(key, out clip);

            if (clip == null) return 0.0f;
            
            return EffectAudioBehaviour.Instance().PlayAudio(clip);
        }
        
        /// <summary>
        /// 暂停特效声音
        /// </summary>
        public static void PauseEffectAudio()
        {
            EffectAudioBehaviour.Instance().PauseAudio();
        }

        /// <summary>
        /// 播放AI的声音
        /// </summary>
        public static void PlayAiAudio(string name, out float length)
        {
            // name is a full DicAudios key, such as a feedback name plus "sound2". length stays -1
            // when sounds are muted, the name is empty or the clip is missing; otherwise it takes
            // AiAudioBehaviour.PlayAudio's return value.
            length = -1f;
            if (_audioClose) return;
            if (string.IsNullOrEmpty(name) || name.Length == 0)
                return;

            AudioClip clip;
            DicAudios.TryGetValue(name, out clip);
            
            if (clip != null)
            {
                length = AiAudioBehaviour.Instance().PlayAudio(clip);
            }
        }
    }
}
