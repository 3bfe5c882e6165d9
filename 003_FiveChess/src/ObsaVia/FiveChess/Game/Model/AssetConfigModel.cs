/*
 * Turns a Newtonsoft JObject asset configuration into typed models: rule data, two piece entries
 * with their animation assets, AI data with feedback entries, three effects, and images, audios
 * and texts keyed by their Name field. The constructors index into tokens without checks, so they
 * throw when a required part is missing. The Get methods look entries up by enum member name.
 * GetPath turns an asset guid into a file path through dicPaths and returns null for a guid
 * without an entry.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace ObsaVia.FiveChess.Game.Model
{
    public class AssetConfigModel
    {
        public RuleDataModel ruleData;
        public ChessDataModel[] chessDatas;
        public AIDataModel aiData;
        public ImageItemModel[] effects;
        public Dictionary<string, ImageItemModel> images;
        public Dictionary<string, ImageItemModel> audios;
        public Dictionary<string, TextItemModel> texts;

        /// <summary>
        /// Guid-to-path map read by GetPath. It starts empty and the constructor does not fill it.
        /// </summary>
        public Dictionary<string, string> dicPaths = new Dictionary<string, string>();

        public AssetConfigModel(JObject obj)
        {
            this.ruleData = new RuleDataModel(obj["ruleData"] as JObject);
            
            // Only the first two chessData items are read, so the JSON needs at least two; any
            // further items are ignored.
            this.chessDatas = new ChessDataModel[2];
            this.chessDatas[0] = new ChessDataModel(obj["chessData"][0] as JObject);
            this.chessDatas[1] = new ChessDataModel(obj["chessData"][1] as JObject);
            
            this.aiData = new AIDataModel(obj["aiData"] as JObject);
            
            // The array is fixed at three slots. Fewer JSON items leave null slots, and more throw
            // IndexOutOfRangeException.
            this.effects = new ImageItemModel[3];
            var arrEffects = obj["effects"] as JArray;
            for (int i = 0; i < arrEffects.Count; i++)
                this.effects[i] = new ImageItemModel(arrEffects[i] as JObject);

            var arrImages = obj["images"] as JArray;
            this.images = new Dictionary<string, ImageItemModel>();
            // Dictionary.Add throws ArgumentException on a repeated Name, here and for audios and
            // texts, and each of these arrays must be present.
            foreach (var item in arrImages)
                this.images.Add(item["Name"].ToString(), new ImageItemModel(item as JObject));
            
            var arrAudios = obj["audios"] as JArray;
            this.audios = new Dictionary<string, ImageItemModel>();
            foreach (var item in arrAudios)
                this.audios.Add(item["Name"].ToString(), new ImageItemModel(item as JObject));
            
            var arrTexts = obj["txts"] as JArray;
            this.texts = new Dictionary<string, TextItemModel>();
            foreach (var item in arrTexts)
                this.texts.Add(item["Name"].ToString(), new TextItemModel(item as JObject));
        }

        /// <summary>
        /// Looks the image up by enum member name and writes the resolved path into assetPath of
        /// the shared instance on every call. Returns null for an unknown name.
        /// </summary>
        public ImageItemModel GetImageData(AssetsImageType type)
        {
            ImageItemModel imageItemModel = null;
            this.images.TryGetValue(type.ToString(), out imageItemModel);
            
            if (imageItemModel != null)
            {
                imageItemModel.assetPath = GetPath(imageItemModel.assetGuid);
            }
            
            return imageItemModel;
        }

        /// <summary>
        /// Same lookup and path resolution as GetImageData, but over audios.
        /// </summary>
        public ImageItemModel GetAudioData(AssetsAudioType type)
        {
            ImageItemModel imageItemModel = null;
            this.audios.TryGetValue(type.ToString(), out imageItemModel);
            if (imageItemModel != null)
            {
                imageItemModel.assetPath = GetPath(imageItemModel.assetGuid);
            }
            return imageItemModel;
        }

        /// <summary>
        /// Texts need no path, so the stored entry, or null, is returned as is.
        /// </summary>
        public TextItemModel GetTextData(AssetsTextType type)
        {
            TextItemModel textItemModel = null;
            this.texts.TryGetValue(type.ToString(), out textItemModel);
            return textItemModel;
        }

        public string GetPath(string guid)
        {
            string path;
            dicPaths.TryGetValue(guid, out path);
            return path;
        }
    }

    public class RuleDataModel
    {
        public ImageItemModel scene;
        public ImageItemModel chessboard;
        public int countdown;

        /// <summary>
        /// A missing countdown converts from null to 0, while scene and chessboard must be present.
        /// </summary>
        public RuleDataModel(JObject obj)
        {
            this.scene = new ImageItemModel(obj["scene"] as JObject);
            this.chessboard = new ImageItemModel(obj["chessboard"] as JObject);
            this.countdown = Convert.ToInt32(obj["countdown"]);
        }
    }

    public class ChessDataModel
    {
        public string name;
        public ImageItemModel resource;
        public ImageItemModel actionDrop;
        public ImageItemModel actionIdle;
        public ImageItemModel actionHover;
        public ImageItemModel actionVictory;
        public ImageItemModel actionLost;
        public ImageItemModel actionDraw;

        public ChessDataModel(JObject obj)
        {
            this.name = obj["name"]?.ToString();
            this.resource = new ImageItemModel(obj["resource"] as JObject);
            this.actionDrop = new ImageItemModel(obj["actionDrop"] as JObject);
            this.actionIdle = new ImageItemModel(obj["actionIdle"] as JObject);
            this.actionHover = new ImageItemModel(obj["actionHover"] as JObject);
            this.actionVictory = new ImageItemModel(obj["actionVictory"] as JObject);
            this.actionLost = new ImageItemModel(obj["actionLost"] as JObject);
            this.actionDraw = new ImageItemModel(obj["actionDraw"] as JObject);
        }
    }

    public class AIDataModel
    {
        public string name;
        public ImageItemModel logo;
        public Dictionary<string, FeedbackModel> feedback;

        /// <summary>
        /// Needs a basic object containing a logo, and a feedback array. Feedback keys come from
        /// the lowercase name field rather than Name, and a repeated key throws.
        /// </summary>
        public AIDataModel(JObject obj)
        {
            this.name = obj["basic"]["name"]?.ToString();
            this.logo = new ImageItemModel(obj["basic"]["logo"] as JObject);
            feedback = new Dictionary<string, FeedbackModel>();
            var feedBacks = obj["feedback"] as JArray;
            foreach (var item  in feedBacks)
                this.feedback.Add(item["name"].ToString(), new FeedbackModel(item as JObject));
        }
    }
    
    /// <summary>
    /// One asset reference. assetPath is not set here, only by GetImageData or GetAudioData. A null
    /// JObject throws, so every referenced sub-object must exist.
    /// </summary>
    public class ImageItemModel
    {
        public string name;
        public string assetGuid;
        public string assetPath;
        public int loop;
        public string previewGUID;
        public string url;

        public ImageItemModel(JObject obj)
        {
            this.name = obj["Name"]?.ToString();
            this.url = obj["url"]?.ToString();
            this.assetGuid = obj["AssetGuid"]?.ToString();

            // loop is optional and stays 0 when absent.
            if (obj["loop"] != null)
            {
                this.loop = Convert.ToInt32(obj["loop"]);
            }
        }
    }
    
    public class TextItemModel
    {
        public string name;
        public string text;
        public int fontSize;
        public string fontColor;
        public bool bold;
        public bool italic;
        public bool underline;

        public TextItemModel(JObject obj)
        {
            this.name = obj["Name"]?.ToString();
            
            // An array Text is joined with commas, so ["a","b","c"] gives "a,b,c". text starts
            // null, and null plus a string gives the string, so the first item needs no separator.
            if (obj["Text"] is JArray)
            {
                var textArr = obj["Text"] as JArray;
                for (int i = 0; i < textArr.Count; i++)
                {
                    if (i == 0)
                    {
                        text += textArr[i]?.ToString();
                    }
                    else
                    {
                        text = text + "," +  textArr[i]?.ToString();
                    }
                }
                
            }
            else
            {
                this.text = obj["Text"]?.ToString();
            }
            
            // When Style exists, fontSize.size, fontColor and all three fontStyle flags must be
            // present.
            if (obj["Style"] != null)
            {
                this.fontSize = Convert.ToInt32(obj["Style"]["fontSize"]["size"]);
                this.fontColor = obj["Style"]["fontColor"].ToString();
                this.bold = Convert.ToBoolean(obj["Style"]["fontStyle"]["bold"]);
                this.italic = Convert.ToBoolean(obj["Style"]["fontStyle"]["italic"]);
                this.underline = Convert.ToBoolean(obj["Style"]["fontStyle"]["underline"]);
            }
        }
    }
    
    public class FeedbackModel
    {
        public string name;
        public int waitTime;
        public int intervalTime;
        public int rounds;
        public bool isOpen;
        public ImageItemModel brow;
        public List<string> tips = new List<string>();
        public BrowAnimModel animData = new BrowAnimModel();
        
        public ImageItemModel sound1;
        public ImageItemModel sound2;
        public ImageItemModel sound3;

        /// <summary>
        /// isOpen converts to false when absent, and waitTime, intervalTime and rounds stay 0
        /// unless given. brow, tips and the three sounds are required.
        /// </summary>
        public FeedbackModel(JObject obj)
        {
            this.name = obj["name"]?.ToString();
            this.isOpen = Convert.ToBoolean(obj["isOpen"]);
            
            if (obj["waitTime"] != null) this.waitTime = Convert.ToInt32(obj["waitTime"]);
            if (obj["intervalTime"] != null) this.intervalTime = Convert.ToInt32(obj["intervalTime"]);
            if (obj["rounds"] != null) this.rounds = Convert.ToInt32(obj["rounds"]);
            
            this.brow = new ImageItemModel(obj["brow"] as JObject);
            // Only the loop count is copied into animData; its times and sprites lists start empty
            // here.
            animData.loop = this.brow.loop;
            
            var tipArr = obj["tips"] as JArray;
            for (int i = 0; i < tipArr.Count; i++)
                this.tips.Add(tipArr[i].ToString());
            
            this.sound1 = new ImageItemModel(obj["sound1"] as JObject);
            this.sound2 = new ImageItemModel(obj["sound2"] as JObject);
            this.sound3 = new ImageItemModel(obj["sound3"] as JObject);
        }
    }

    /// <summary>
    /// Animation data for a feedback brow: a loop count plus lists of times and sprites.
    /// </summary>
    public class BrowAnimModel
    {
        public int loop = 0;
        public List<double> listTimes = new List<double>();
        public List<Sprite> listSprites = new List<Sprite>();
    }
}
