/*
 * Runs one game of five-in-a-row between the player and the computer AI. Restart resets counters,
 * board and AI, then either lets the computer move first or starts the player's turn. Update turns
 * a click on a free cross into a preview piece kept in _prePlaceInfo. PlayerGoChessOnOk commits
 * that piece to the AI, checks for lines, then hands over to ComputerPlayBegin and
 * ComputerGoChess, which reply and give the turn back. GameState gates every step: clicks are read
 * only in PlayerGo, and Over stops play until the next Restart, with RobotToast coroutines awaited
 * between steps to voice the computer's reactions.
 */
using System;
using System.Collections;
using ObsaVia.FiveChess.Logic;
using ObsaVia.FiveChess.Game.MainLoop;
using ObsaVia.FiveChess.Logic.AI;
using UnityEngine;

namespace ObsaVia.FiveChess.Game
{
    public class MainLoopBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Lazily created singleton; Instance() builds it on a new GameObject that survives scene
        /// loads.
        /// </summary>
        private static MainLoopBehaviour _instance;

        /// <summary>
        /// Starts as Over, so Update ignores clicks until Restart sets a turn state.
        /// </summary>
        public State GameState { get; private set; } = State.Over;

        public int RemainUndoSteps { get; set; }= MainLoopConfig.MaxUndoSteps;

        public bool IsPause { get; set; } = false;

        private FirstGo _firstGo = FirstGo.PlayerFirst;

        private ChessType _playChessType = ChessType.Black;

        private ChessType _pcChessType = ChessType.White;

        /// <summary>
        /// The Y offset for each colour is measured once, from the first piece of that colour
        /// created, and reused for every later piece of that colour.
        /// </summary>
        private bool _isBlackPositionInit;

        private float _blackChessY;

        private bool _isWhitePositionInit;

        private float _whiteChessY;

        /// <summary>
        /// Pending player move; Chess holds the preview piece until PlayerGoChessOnOk confirms it
        /// and replaces it with an entry whose Chess is null.
        /// </summary>
        private PreparePlaceInfo _prePlaceInfo;

        private Ai _ai;

        public static MainLoopBehaviour Instance()
        {
            if (null == _instance)
            {
                var obj = new GameObject("MainLoopBehaviour");
                DontDestroyOnLoad(obj);
                _instance = obj.AddComponent<MainLoopBehaviour>();
            }
            return _instance;
        }
    
        public int PlayerUsedSteps { get; set; }

        public int PcUsedSteps { get; set; }

        /// <summary>
        /// The callback runs after the start toast and, when the computer moves first, after its
        /// whole first move; on the player's turn the reminder chain is started but not awaited,
        /// since it keeps running until the turn ends.
        /// </summary>
        public IEnumerator Restart(ChessType type, FirstGo firstGo,Action callback)
        {
            _firstGo = firstGo;
            GameState = _firstGo == FirstGo.PlayerFirst ? State.PlayerGo : State.ComputerGo;
            RemainUndoSteps = MainLoopConfig.MaxUndoSteps;
            PlayerUsedSteps = 0;
            DlgFiveChessMainNew.Instance.SetPlayStepText();
            PcUsedSteps = 0;
            DlgFiveChessMainNew.Instance.SetComputerStepText();
            // Reset here so the first undo of a new game gets the Back toast rather than BackMany.
            MainLoopConfig.RetractCount = 0;
            switch (type)
            {
                case ChessType.Black:
                    _playChessType = type;
                    _pcChessType = ChessType.White;
                    break;
                case ChessType.White:
                    _playChessType = type;
                    _pcChessType = ChessType.Black;
                    break;
                // Any other colour, such as None, falls back to the player holding black.
                default:
                    _playChessType = ChessType.Black;
                    _pcChessType = ChessType.White;
                    break;
            }
            RobotToast.Reset();
            MainLoopResource.ResetAnimation();
            BoardBehaviour.Instance().ResetBoard();
            _ai = new Ai();
            var comGoFirst = _firstGo == FirstGo.PcFirst;
            // Init returns the computer's opening point, which is used only when the computer goes
            // first.
            var pos = _ai.Init(comGoFirst,BoardBehaviour.Instance().XCrossCount);
            yield return RobotToast.Start();
            if (comGoFirst)
            {
                yield return ComputerGoChess(pos[0], pos[1],null);
            }
            else
            {
                StartCoroutine(RobotToast.TurnPlayer());
            }
            callback();
        }

        /// <summary>
        /// Resting height for black pieces: the cross's bounds height plus half the piece's height,
        /// measured after CreateChess has scaled the piece. For example, a cross 0.2 high and a
        /// piece 0.4 high give 0.2 + 0.2 = 0.4.
        /// </summary>
        private void SetBlackChessY(CrossPoint crossPoint, GameObject blackChess)
        {
            if (!_isBlackPositionInit)
            {
                _isBlackPositionInit = true;
                var b = EdTransBoundsMgr.Instance.GetBounds(crossPoint.transform);
                var crossY = b.size.y;
                var b1 = EdTransBoundsMgr.Instance.GetBounds(blackChess.transform);
                var blackChessSz = b1.size.y / 2;
                _blackChessY = crossY + blackChessSz;
            }
        }

        /// <summary>
        /// Same measure as SetBlackChessY, kept separately for white pieces.
        /// </summary>
        private void SetWhiteChessY(CrossPoint crossPoint, GameObject whiteChess)
        {
            if (!_isWhitePositionInit)
            {
                _isWhitePositionInit = true;
                var b = EdTransBoundsMgr.Instance.GetBounds(crossPoint.transform);
                var crossY = b.size.y;
                var b1 = EdTransBoundsMgr.Instance.GetBounds(whiteChess.transform);
                var whiteChessSz = b1.size.y / 2;
                _whiteChessY = crossY + whiteChessSz;
            }
        }

        /// <summary>
        /// Maps the winning colour to an index: 0 for the player, 1 for the computer, 2 for
        /// anything else, such as ChessType.None on a full board. The toast speaks for the
        /// computer, so a player win plays the Failure toast with the Victory sound, and a computer
        /// win the reverse.
        /// </summary>
        private IEnumerator ShowResult(ChessType type)
        {
            int winner;
            if (type == _playChessType)
            {
                winner = 0;
            }
            else if (type == _pcChessType)
            {
                winner = 1;
            }
            else
            {
                winner = 2;
            }
            MainLoopResource.ShowChessResultAnimation(winner,_ai,_pcChessType);
            var key = AssetsAudioType.AudioSettlementDogfall;
            switch (winner)
            {
                case 0:
                    yield return RobotToast.Failure();
                    key = AssetsAudioType.AudioSettlementVictory;
                    break;
                case 1:
                    yield return RobotToast.Victory();
                    key = AssetsAudioType.AudioSettlementFailure;
                    break;
                case 2:
                    yield return RobotToast.Dogfall();
                    key = AssetsAudioType.AudioSettlementDogfall;
                    break;
                default:
                    break;
            }
            MainLoopResource.PauseBackgroundAudio();
            MainLoopResource.PlayEffectAudio(key);
            DlgFiveChessMainNew.Instance.SetChessResult(winner);
        }

        /// <summary>
        /// GameState turns Over first so Update stops taking clicks; the callback runs after the
        /// give-up toast and before the result is shown.
        /// </summary>
        public IEnumerator PlayerDefeat(Action callback)
        {
            GameState = State.Over;
            yield return RobotToast.GiveUp();
            callback();
            yield return ShowResult(_pcChessType);
        }

        /// <summary>
        /// Same outcome without the give-up toast, with the result started as a coroutine rather
        /// than awaited.
        /// </summary>
        public void PlayerDefeat()
        {
            GameState = State.Over;
            StartCoroutine(ShowResult(_pcChessType));
        }

        /// <summary>
        /// Instantiates a piece as a child of the cross, starts its drop and then idle animations,
        /// scales it against the cross's collider bounds and lifts it to its colour's resting
        /// height. Returns null and places nothing if either piece prefab is missing.
        /// </summary>
        private GameObject CreateChess(CrossPoint cross, bool black)
        {
            if (null == MainLoopResource.BlackChess || null == MainLoopResource.WhiteChess) return null;
            var newChess = Instantiate(black ? MainLoopResource.BlackChess : MainLoopResource.WhiteChess);
            var animHandler = newChess.GetComponent<ChessMouseAnimHandler>();
            // A hover handler is added and wired only when the new piece has none; an existing
            // handler is left as it is.
            if (null == animHandler)
            {
                animHandler = newChess.AddComponent<ChessMouseAnimHandler>();
                animHandler.OnMouseAction = (mouseEnter) =>
                {
                    if (mouseEnter)
                    {
                        MainLoopResource.PlayChessAnimation(newChess, ChessAnimationName.Name.Hover, true);
                    }
                    else
                    {
                        MainLoopResource.StopAnimation(newChess);
                        MainLoopResource.PlayChessAnimation(newChess, ChessAnimationName.Name.Idle, true);
                    }
                };
            }
            MainLoopResource.PlayChessAnimation(newChess, ChessAnimationName.Name.Drop, false);
            StartCoroutine(MainLoopResource.PlayChessIdleAnimation(black, newChess));
            newChess.transform.SetParent(cross.gameObject.transform, false);
            var b = cross.gameObject.GetComponent<Collider>().bounds;
            var b2 = EdTransBoundsMgr.Instance.GetBounds(newChess.transform);
            // GetScale works from the piece's and the collider's bounds sizes; the factor
            // multiplies the piece's current local scale.
            var s = FiveChessBaseFunction.GetScale(b2.size,b.size);
            newChess.transform.localScale *= s;
            // The colour's Y is measured here, after scaling, so the offset matches the scaled
            // piece.
            if (black)
            {
                SetBlackChessY(cross, newChess);
            }
            else
            {
                SetWhiteChessY(cross, newChess);
            }
            newChess.transform.localPosition = new Vector3(0f, black ? _blackChessY : _whiteChessY, 0f);
            newChess.SetActive(true);
            return newChess;
        }

        /// <summary>
        /// Precondition: Update has stored a preview in _prePlaceInfo. Setting ComputerGo before
        /// the confirm sound blocks further clicks while the move is handled. Role 2 is passed to
        /// CheckLink for the player's line, as 1 is for the computer's in ComputerGoChess. A line
        /// reaching FiveChessWinCount ends the game; a line of three or four gets a highlight and a
        /// toast; otherwise a full board is a draw, and if the board is not full the computer takes
        /// its turn.
        /// </summary>
        public IEnumerator PlayerGoChessOnOk(Action callback)
        {
            PlayerUsedSteps = PlayerUsedSteps + 1;
            DlgFiveChessMainNew.Instance.SetPlayStepText();
            GameState = State.ComputerGo;
            yield return new WaitForSeconds(MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioStarConfirm));
            _ai.Turn(_prePlaceInfo.Point.GridX,_prePlaceInfo.Point.GridY);
            // Dropping the preview reference keeps the next click in Update from destroying this
            // now confirmed piece.
            _prePlaceInfo = new PreparePlaceInfo(_prePlaceInfo.Point,_prePlaceInfo.IsBlack,null);
            int direction;
            var crossPosList = new System.Collections.Generic.List<int[]>();
            var retData = _ai.CheckLink(2,new[]{_prePlaceInfo.Point.GridX,_prePlaceInfo.Point.GridY}, out direction, out crossPosList);
            if (retData.LinkCount >= MainLoopConfig.FiveChessWinCount)
            {
                GameState = State.Over;
                yield return new WaitForSeconds(MainLoopResource.ShowChessEffect(direction, crossPosList));
                yield return new WaitForSeconds(0.5f);
                yield return ShowResult(_playChessType);
            }
            else
            {
                switch (retData.LinkCount)
                {
                    case 3:
                        yield return new WaitForSeconds(MainLoopResource.ShowChessEffect(direction, crossPosList));
                        yield return new WaitForSeconds(0.5f);
                        yield return RobotToast.ThreePlayer();
                        break;
                    case 4:
                        yield return new WaitForSeconds(MainLoopResource.ShowChessEffect(direction, crossPosList));
                        yield return new WaitForSeconds(0.5f);
                        yield return RobotToast.FourPlayer();
                        break;
                }
                if (_ai.CheckAllPlace())
                {
                    GameState = State.Over;
                    yield return new WaitForSeconds(0.5f);
                    yield return ShowResult(ChessType.None);
                }
                else
                {
                    yield return new WaitForSeconds(0.5f);
                    yield return RobotToast.TurnAi();
                    yield return new WaitForSeconds(0.5f);
                    // The callback passes through to ComputerGoChess and runs only once the
                    // computer has moved and the turn is back with the player.
                    yield return ComputerPlayBegin(callback);
                }
            }
        }

        private IEnumerator ComputerPlayBegin(Action callback)
        {
            var pos = _ai.Begin();
            yield return ComputerGoChess(pos[0],pos[1],callback);
        }

        /// <summary>
        /// Places the computer's piece at grid x, y, checks it the same way as the player's move,
        /// then returns the turn. The step count rises before the cross lookup, and a missing cross
        /// ends the coroutine with nothing placed.
        /// </summary>
        private IEnumerator ComputerGoChess(int x,int y, Action callback)
        {
            PcUsedSteps = PcUsedSteps + 1;
            DlgFiveChessMainNew.Instance.SetComputerStepText();
            var cross = BoardBehaviour.Instance().GetCross(x, y);
            if (null == cross) yield break;
            var black = _pcChessType == ChessType.Black;
            CreateChess(cross, black);
            yield return new WaitForSeconds(MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioStarAIPlayChess));
            int direction;
            var crossPosList = new System.Collections.Generic.List<int[]>();
            var retData = _ai.CheckLink(1,new[]{cross.GridX,cross.GridY}, out direction, out crossPosList);
            if (retData.LinkCount >= MainLoopConfig.FiveChessWinCount)
            {
                GameState = State.Over;
                yield return new WaitForSeconds(MainLoopResource.ShowChessEffect(direction, crossPosList));
                yield return new WaitForSeconds(0.5f);
                yield return ShowResult(_pcChessType);
            }
            else
            {
                switch (retData.LinkCount)
                {
                    case 3:
                        yield return new WaitForSeconds(MainLoopResource.ShowChessEffect(direction, crossPosList));
                        yield return new WaitForSeconds(0.5f);
                        yield return RobotToast.Three();
                        break;
                    case 4:
                        yield return new WaitForSeconds(MainLoopResource.ShowChessEffect(direction, crossPosList));
                        yield return new WaitForSeconds(0.5f);
                        yield return RobotToast.Four();
                        break;
                }
                if (_ai.CheckAllPlace())
                {
                    GameState = State.Over;
                    yield return new WaitForSeconds(0.5f);
                    yield return ShowResult(ChessType.None);
                }
                else
                {
                    GameState = State.PlayerGo;
                    // Every UncertainTime-th computer move plays the Uncertain toast in place of
                    // the turn reminder. With UncertainTime 5, moves 5, 10 and 15 give rounds 0;
                    // with 0 or less, rounds is -1 and the check never passes.
                    int rounds = MainLoopConfig.UncertainTime > 0 ? PcUsedSteps % MainLoopConfig.UncertainTime : -1;
                    if (MainLoopConfig.UncertainTime > 0 && rounds == 0)
                    {
                        yield return new WaitForSeconds(0.5f);
                        RobotToast.Uncertain();
                        yield return new WaitForSeconds(0.5f);
                        callback?.Invoke();
                    }
                    else
                    {
                        yield return new WaitForSeconds(0.5f);
                        StartCoroutine(RobotToast.TurnPlayer());
                        yield return new WaitForSeconds(0.5f);
                        callback?.Invoke();
                    }
                }
            }
        }

        /// <summary>
        /// Takes back moves only while it is the player's turn and undo steps remain. Backward
        /// returns the points it cleared in the AI, and the piece on each of those crosses is
        /// destroyed at once. Each step counter drops by one, never below zero. RetractCount rises
        /// before the toast, so RobotToast.Back sees 1 on the first undo and 2 after that.
        /// </summary>
        public void PlayerUndo(Action callback)
        {
            if (RemainUndoSteps <= 0) return;
            RemainUndoSteps--;
            if (GameState != State.PlayerGo) return;
            var removePosList = _ai.Backward();
            foreach(var pos in removePosList)
            {
                var x = pos[0];
                var y = pos[1];
                var cross = BoardBehaviour.Instance().GetCross(x, y);
                if (null == cross) return;
                // The piece is taken as the cross's first child, which is where CreateChess
                // parents it.
                var chess = cross.gameObject.transform.GetChild(0);
                if (null == chess) return;
                DestroyImmediate(chess.gameObject);
            }
            if (PlayerUsedSteps > 0)
            {
                PlayerUsedSteps--;
                DlgFiveChessMainNew.Instance.SetPlayStepText();
            }
            if (PcUsedSteps > 0)
            {
                PcUsedSteps--;
                DlgFiveChessMainNew.Instance.SetComputerStepText();
            }
            MainLoopConfig.RetractCount++;
            StartCoroutine(PlayerUndoToast(callback));
        }

        private IEnumerator PlayerUndoToast(Action callback)
        {
            yield return RobotToast.Back();
            callback?.Invoke();
        }

        /// <summary>
        /// Handles clicks only on the player's turn and when not paused. A ray limited to the cross
        /// layer finds the clicked point, and CanPlay lets the AI reject it. Any earlier
        /// unconfirmed preview is destroyed, so at most one preview exists, and the confirm control
        /// is enabled for PlayerGoChessOnOk.
        /// </summary>
        private void Update()
        {
            if (GameState != State.PlayerGo || IsPause) return;
            // 点击交叉点
            if (Input.GetMouseButtonDown(0))
            {
                var mask = LayerMask.GetMask(MainLoopConfig.CrossLayerName);
                FiveChessBaseFunction.CameraRaycast(Camera.main, Input.mousePosition, out var obj, mask);
                if (obj != null)
                {
                    var cross = obj.GetComponent<CrossPoint>();
                    if (null == cross) return;
                    if (GameState != State.PlayerGo) return;
                    // 判断是否可放置
                    if (!_ai.CanPlay(cross.GridX, cross.GridY)) return;
                    if (_prePlaceInfo != null && _prePlaceInfo.Chess != null)
                    {
                        DestroyImmediate(_prePlaceInfo.Chess);
                    }
                    var black = _playChessType == ChessType.Black;
                    // 放置棋子
                    var go = CreateChess(cross, black);
                    MainLoopResource.PlayEffectAudio(AssetsAudioType.AudioStartPlayerPlayChess);
                    _prePlaceInfo = new PreparePlaceInfo(cross, black, go);
                    // 设置确认状态
                    DlgFiveChessMainNew.Instance.SetChessConfirmStatus(true);
                }
            }
        }
    }
}
