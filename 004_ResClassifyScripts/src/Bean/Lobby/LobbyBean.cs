/*
 * Request bodies and response records for product listing, detail, scoring, tagging, collecting,
 * renaming and unshelving, each field tied to a JSON key by a Newtonsoft attribute. Request types
 * expose setters that store one value and return the same instance, so a caller chains them and
 * then hands the object to a serializer. Response types nest: a detail record carries a score
 * breakdown and a platform record, a list item carries tag arrays, and a recommendation entry
 * wraps one base item plus a list. The two filter classes use plain properties with no key
 * attributes, so any Newtonsoft output of them uses the property names.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ResClassify.Scripts.Bean.Lobby
{
    public class LobbyNameRepeatItem
    {
        /// <summary>
        /// The duplicate flag arrives as an int, not a bool; a reply without the key leaves it at
        /// 0.
        /// </summary>
        [JsonProperty("is_duplicate")]public int isRepeat;
    }
    
    public class LobbyPlatformItem
    {
        /// <summary>
        /// One int per platform; fields carry a platform prefix while the keys are the bare short
        /// forms, so renaming a field never touches the wire format.
        /// </summary>
        [JsonProperty("web")]public int platformWeb;
        [JsonProperty("pc")]public int platformPc;
        [JsonProperty("mobile")]public int platformMobile;
        [JsonProperty("android")]public int platformAndroid;
        [JsonProperty("ios")]public int platformIos;
        [JsonProperty("wp")]public int platformWp;
    }
    
    [System.Serializable]
    public class LobbyProductIdItem
    {
        [JsonProperty("productid")]public string productId;
    }
    
    /// <summary>
    /// Carries no JsonProperty attributes, so Newtonsoft would write these properties under their
    /// own camelCase names; how the values reach a request is left to the caller.
    /// </summary>
    public class LobbyProductInfoFliter
    {
        public int playerId{ get; set; }
        public string productId{ get; set; }
        public string version{ get; set; }
        public int accessType{ get; set; }
        public int getType{ get; set; }

        /// <summary>
        /// Each setter assigns and returns this, so new
        /// LobbyProductInfoFliter().SetPlayerId(7).SetAccessType(2) leaves productId and version
        /// null and getType 0. Nothing is checked, so null or negative input is stored as given.
        /// </summary>
        public LobbyProductInfoFliter SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public LobbyProductInfoFliter SetProductId(string productId)
        {
            this.productId = productId;
            return this;
        }
        public LobbyProductInfoFliter SetVersion(string version)
        {
            this.version = version;
            return this;
        }
        public LobbyProductInfoFliter SetAccessType(int type)
        {
            accessType = type;
            return this;
        }
        /// <summary>
        /// SetType writes the getType property; the setter and property names differ.
        /// </summary>
        public LobbyProductInfoFliter SetType(int getType)
        {
            this.getType = getType;
            return this;
        }
    }
    
    public class LobbyResItem
    {
        /// <summary>
        /// The base_ keys fill the temp-prefixed fields and the plain keys fill resId and exeId;
        /// every id here is a string and is never parsed as a number.
        /// </summary>
        [JsonProperty("base_pkg_resid")]public string tempResId;
        [JsonProperty("base_exe_resid")]public string tempExeId;
        [JsonProperty("pkg_resid")]public string resId;
        [JsonProperty("exe_resid")]public string exeId;
        [JsonProperty("web_resid")]public string webResId;
        [JsonProperty("width")]public int width;
        [JsonProperty("height")]public int height;
        [JsonProperty("editor_resid")]public string editorResid;
    }
    
    public class LobbyTagDetailItem
    {
        /// <summary>
        /// Both tag groups are arrays here, while the update body sends each group under the same
        /// key as one string.
        /// </summary>
        [JsonProperty("game_tags")]public string[] gameTags;
        [JsonProperty("edu_tags")]public string[] eduTags;
    }
    
    public class LobbyUpdateItem
    {
        [JsonProperty("productid")]public string productId;
        [JsonProperty("version")]public string version;
        [JsonProperty("introduction")]public string introduction;
        [JsonProperty("update_content")]public string updateInformation;
        /// <summary>
        /// Newtonsoft has to turn releasetime into a DateTime; a value it cannot read as a date
        /// makes deserializing the whole object fail.
        /// </summary>
        [JsonProperty("releasetime")]public DateTime releaseTime;
    }
    
    /// <summary>
    /// Write-side body for a product update; any field never set stays null or 0, and Newtonsoft
    /// with default settings still writes it rather than skipping it.
    /// </summary>
    public class LobbyUpdateProductBody
    {
        [JsonProperty("playerid")]public int playerId;
        [JsonProperty("productid")]public string productId;
        [JsonProperty("resid")]public string resId;
        [JsonProperty("pkg_resid")]public string pkgResId;
        [JsonProperty("pc_resid")]public string pcResId;
        [JsonProperty("web_resid")]public string webResId;
        [JsonProperty("android_resid")]public string androidResId;
        [JsonProperty("ios_resid")]public string iosResId;
        [JsonProperty("wp_resid")]public string wpResId;
        [JsonProperty("productname")]public string productName;
        [JsonProperty("icon")]public string icon;
        /// <summary>
        /// gameTags and eduTags are single strings, unlike the string arrays LobbyTagDetailItem
        /// reads back, so a list of tags has to be packed into one string by the caller before
        /// SetGameTags or SetEduTags.
        /// </summary>
        [JsonProperty("game_tags")]public string gameTags;
        [JsonProperty("edu_tags")]public string eduTags;
        [JsonProperty("screenshot")]public string screenshot;
        [JsonProperty("introduction")]public string introduction;
        [JsonProperty("privacy")]public int privacy;
        [JsonProperty("version")]public string version;
        [JsonProperty("baseid")]public string baseId;
        [JsonProperty("base_version")]public string baseVersion;
        /// <summary>
        /// Setters follow the same pattern as the filters: assign, return this, no checks; SetId is
        /// the one that writes productId.
        /// </summary>
        public LobbyUpdateProductBody SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public LobbyUpdateProductBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
        public LobbyUpdateProductBody SetResId(string id)
        {
            resId = id;
            return this;
        }
        public LobbyUpdateProductBody SetPkgResId(string pkgId)
        {
            pkgResId = pkgId;
            return this;
        }
        public LobbyUpdateProductBody SetPcResId(string id)
        {
            pcResId = id;
            return this;
        }
        public LobbyUpdateProductBody SetWebResId(string id)
        {
            webResId = id;
            return this;
        }
        public LobbyUpdateProductBody SetAndroidResId(string id)
        {
            androidResId = id;
            return this;
        }

        public LobbyUpdateProductBody SetIosResId(string id)
        {
            iosResId = id;
            return this;
        }
        public LobbyUpdateProductBody SetWpResId(string id)
        {
            wpResId = id;
            return this;
        }
        
        public LobbyUpdateProductBody SetProductName( string productName)
        {
            this.productName = productName;
            return this;
        }
        public LobbyUpdateProductBody SetIcon(string icon)
        {
            this.icon = icon;
            return this;
        }
        public LobbyUpdateProductBody SetGameTags(string gameTags)
        {
            this.gameTags = gameTags;
            return this;
        }
        public LobbyUpdateProductBody SetEduTags(string eduTags)
        {
            this.eduTags = eduTags;
            return this;
        }
        public LobbyUpdateProductBody SetScreenshot(string screenshot)
        {
            this.screenshot = screenshot;
            return this;
        }
        public LobbyUpdateProductBody SetIntroduction(string introduction)
        {
            this.introduction = introduction;
            return this;
        }
        public LobbyUpdateProductBody SetPrivacy(int privacy)
        {
            this.privacy = privacy;
            return this;
        }
        public LobbyUpdateProductBody SetVersion(string version)
        {
            this.version = version;
            return this;
        }
        public LobbyUpdateProductBody SetBaseId(string baseId)
        {
            this.baseId = baseId;
            return this;
        }
        public LobbyUpdateProductBody SetBaseVersion(string baseVersion)
        {
            this.baseVersion = baseVersion;
            return this;
        }
    }
    
    /// <summary>
    /// Record, unshelve and collect bodies share the same two keys, playerid and productid, and the
    /// same two setters, so only the type tells the three apart.
    /// </summary>
    public class RecordBody
    {
        [JsonProperty("playerid")]public int playerId;
        [JsonProperty("productid")]public string productId;
        
        public RecordBody SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public RecordBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
    }
    
    [System.Serializable]
    public class SetScoreBody
    {
        /// <summary>
        /// score is an int, so a rating is sent as a whole number; SetScore stores any value,
        /// including 0 or negatives, without limits.
        /// </summary>
        [JsonProperty("playerid")]public int playerId;
        [JsonProperty("productid")]public string productId;
        [JsonProperty("score")]public int score;
        [JsonProperty("version")]public string version;
        public SetScoreBody SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public SetScoreBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
        public SetScoreBody SetVersion(string version)
        {
            this.version = version;
            return this;
        }
        public SetScoreBody SetScore(int score)
        {
            this.score = score;
            return this;
        }
    }
    
    [System.Serializable]
    public class SetTagBody
    {
        [JsonProperty("productid")] public string productId;
        /// <summary>
        /// The key is plural, tags, but the field is one string, so several tags travel packed into
        /// that single value.
        /// </summary>
        [JsonProperty("tags")] public string tag;
        public SetTagBody SetTag(string tag)
        {
            this.tag = tag;
            return this;
        }
        public SetTagBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
    }
    public class UnshelveBody
    {
        [JsonProperty("playerid")]public int playerId;
        [JsonProperty("productid")]public string productId;

        public UnshelveBody SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public UnshelveBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
    }
    [System.Serializable]
    public class CollectBody
    {
        [JsonProperty("playerid")]public int playerId;
        [JsonProperty("productid")]public string productId;
        
        public CollectBody SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public CollectBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
    }
    
    [System.Serializable]
    public class LobbyDetailItem
    {
        [JsonProperty("productid")]public string productId;
        /// <summary>
        /// Several fields are named apart from their keys: resid becomes resDownloadId, flag
        /// becomes status, statement becomes failInfo and icon becomes iconId; search by the key
        /// string when tracing a reply field.
        /// </summary>
        [JsonProperty("resid")]public string resDownloadId;
        [JsonProperty("productname")]public string name;
        [JsonProperty("ownername")]public string author;
        /// <summary>
        /// score is a string in this record, while LobbyItem and LobbyScoreItem map the same key to
        /// double, so code needing a number here has to parse it itself.
        /// </summary>
        [JsonProperty("score")]public string score;
        [JsonProperty("scorenumber")]public int scoreCount;
        [JsonProperty("screenshot")]public string[] bannerIds;
        [JsonProperty("releasetime")]public DateTime releaseTime;
        [JsonProperty("version")]public string version;
        [JsonProperty("introduction")]public string introduction;
        [JsonProperty("update_content")]public string updateInformation;
        [JsonProperty("is_collected")]public int isCollected;
        [JsonProperty("is_set_score")]public int isSetScore;
        [JsonProperty("edu_tags")]public string[] eduTags;
        [JsonProperty("game_tags")]public string[] gameTags;
        [JsonProperty("icon")]public string iconId;
        [JsonProperty("player_score")]public int playerScore;
        [JsonProperty("flag")]public int status;
        [JsonProperty("statement")]public string failInfo;
        /// <summary>
        /// score_info and platform_info are read into LobbyScoreItem and LobbyPlatformItem, and
        /// stay null when the reply omits them.
        /// </summary>
        [JsonProperty("score_info")]public LobbyScoreItem lobbyScoreItem;
        [JsonProperty("platform_info")]public LobbyPlatformItem lobbyPlatformItem;
    }
    
    public class LobbyItem
    {
        [JsonProperty("productid")]public string productId;
        [JsonProperty("productname")]public string name;
        [JsonProperty("ownername")]public string author;
        /// <summary>
        /// Here score is a double and the icon key is read as a url, while the detail record reads
        /// the same icon key as an id.
        /// </summary>
        [JsonProperty("score")]public double score;
        [JsonProperty("releasetime")]public DateTime releaseTime;
        [JsonProperty("online")]public int onlineCount;
        [JsonProperty("icon")]public string iconUrl;
        [JsonProperty("resid")]public string id;
        [JsonProperty("tags")]public LobbyTagDetailItem tagDetailItem;
    }
    
    /// <summary>
    /// Paging filter in the same chaining style; page, size and status are 0 and strings null until
    /// set, so SetPage(2).SetSize(20) leaves words, type and sorts null.
    /// </summary>
    public class LobbyItemFliter
    {
        public int playerId{ get; set; }
        public string words{ get; set; }
        public string type{ get; set; }
        public int page{ get; set; }
        public int size{ get; set; }
        public string sorts{ get; set; }
        public int status{ get; set; }

        public LobbyItemFliter SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public LobbyItemFliter SetType(string type)
        {
            this.type = type;
            return this;
        }
        public LobbyItemFliter SetWords(string words)
        {
            this.words = words;
            return this;
        }
        public LobbyItemFliter SetPage(int page)
        {
            this.page = page;
            return this;
        }
        public LobbyItemFliter SetSize(int size)
        {
            this.size = size;
            return this;
        }
        public LobbyItemFliter SetSorts(string sorts)
        {
            this.sorts = sorts;
            return this;
        }
        public LobbyItemFliter SetStatus(int status)
        {
            this.status = status;
            return this;
        }
    }
    
    public class LobbyPlayerScoreItem
    {
        [JsonProperty("productid")]public string productId;
        [JsonProperty("version")]public string version;
        [JsonProperty("score")]public int playerScore;
    }
    
    public class LobbyRecommandEntry
    {
        /// <summary>
        /// The base key fills templateItem and the recommand key fills items.
        /// </summary>
        [JsonProperty("base")]public LobbyRecommandItem templateItem;
        [JsonProperty("recommand")]public List<LobbyRecommandItem> items;

        /// <summary>
        /// Returns the list field itself, not a copy, so changes made by the caller show in this
        /// entry; it is null when the reply had no recommand key.
        /// </summary>
        public List<LobbyRecommandItem> GetItems()
        {
            return items;
        }
    }
    
    public class LobbyRecommandItem
    {
        [JsonProperty("productid")]public string productId;
        [JsonProperty("productname")]public string name;
        [JsonProperty("ownername")]public string author;
        /// <summary>
        /// scoreCount is a double here, while the other records read scorenumber as an int.
        /// </summary>
        [JsonProperty("scorenumber")]public double scoreCount;
        [JsonProperty("score")]public double score;
        [JsonProperty("releasetime")]public DateTime releaseTime;
        [JsonProperty("online")]public int onlineCount;
        [JsonProperty("icon")]public string iconId;
        [JsonProperty("version")]public string version;
    }
    
    public class LobbyRenameBody
    {
        [JsonProperty("playerid")]public int playerId;
        [JsonProperty("productid")]public string productId;
        [JsonProperty("newname")]public string newName;
        public LobbyRenameBody SetPlayerId(int playerId)
        {
            this.playerId = playerId;
            return this;
        }
        public LobbyRenameBody SetId(string productId)
        {
            this.productId = productId;
            return this;
        }
        /// <summary>
        /// The newName field is sent under the newname key.
        /// </summary>
        public LobbyRenameBody SetNewName(string name)
        {
            newName = name;
            return this;
        }
    }
    
    /// <summary>
    /// One count per key from score1number to score5number, alongside the overall score, the
    /// scorenumber total and last_version_score, all held as numbers rather than strings.
    /// </summary>
    public class LobbyScoreItem
    {
        [JsonProperty("score")]public double score;
        [JsonProperty("scorenumber")]public int scoreCount;
        [JsonProperty("score5number")]public int scoreNum5;
        [JsonProperty("score4number")]public int scoreNum4;
        [JsonProperty("score3number")]public int scoreNum3;
        [JsonProperty("score2number")]public int scoreNum2;
        [JsonProperty("score1number")]public int scoreNum1;
        [JsonProperty("last_version_score")]public double lastVerScore;
    }

    
    [System.Serializable]
    public class LobbyTagsItem
    {
        /// <summary>
        /// A bare array of tag strings, unlike SetTagBody, which sends tags as one string.
        /// </summary>
        [JsonProperty("tags")] public string[] tags;
    }
}
