/*
 * One unlockable item, held as a component. It stores localization keys for its title and
 * description, a completion flag, and a handler that measures progress. Enabling or disabling the
 * collectable does the same to its handler. On completion it turns itself off, sets the flag and
 * tells CollectableManager. Save and Restore go through the nested Data class, which XmlSerializer
 * can write.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

public class Collectable : MonoBehaviour {
    public enum Category
    {
        Fact,
        Picture,
        Soundtrack,
        Wallpaper
    }

    public string id;
    public string title;
    public string icon;
    public string description;
    public bool completed;
    public CollectableHandler handler;

    protected Category type;
    /// <summary>
    /// Tokens replaced in the localized description; subclasses fill this in their Awake.
    /// </summary>
    protected Dictionary<string, string> descriptionReplaces = new Dictionary<string, string>();
    
    public string ID
    {
        get
        {
            return id;
        }
    }
    
    public string Title
    {
        get
        {
            return GetTitle();
        }
    }
        
    public string Icon
    {
        get
        {
            return GetIcon();
        }
    } 
    
    public string Description
    {
        get
        {
            return GetDescription();
        }
    }
    
    public bool Completed
    {
        get
        {
            return completed;
        }
    }
    
    public float Progress
    {
        get
        {
            return handler.Progress;
        }
    }
    
    public virtual Category Type
    {
        get
        {
            return type;
        }
    }

    /// <summary>
    /// Needs handler to be assigned, because it is used here without a check.
    /// </summary>
    void OnEnable()
    {
        handler.enabled = true;
    }

    /// <summary>
    /// The Unity object test skips a handler that is unassigned or already destroyed.
    /// </summary>
    void OnDisable()
    {
        if (handler)
        {
            handler.enabled = false;
        }
    }

    /// <summary>
    /// Disabling first runs OnDisable, which stops the handler before the manager's listeners hear
    /// of the completion.
    /// </summary>
    public void OnCompleted()
    {
        enabled = false;
        completed = true;
        CollectableManager.OnCompleted(this);
    }

    public void OnAlmostCompleted(int remaining)
    {
        CollectableManager.OnAlmostCompleted(this, remaining);
    }

    /// <summary>
    /// The base form keeps only the id and the completion flag; subclasses may override it to store
    /// more.
    /// </summary>
    public virtual Data Save()
    {
        return new Data(id, completed);
    }

    public virtual void Restore(Data data)
    {
        id = data.ID;
        completed = data.Completed;
    }
    
    protected string GetTitle()
    {
        return Localization.instance.Get(title);
    }

    /// <summary>
    /// Localizes first and then replaces tokens. A localized "Reach #value points" with "#value"
    /// mapped to "500" gives "Reach 500 points".
    /// </summary>
    protected string GetDescription()
    {
        string desc = Localization.instance.Get(description);

        foreach (KeyValuePair<string, string> pair in descriptionReplaces)
        {
            desc = desc.Replace(pair.Key, pair.Value);
        }
        return desc;
    }

    protected string GetIcon()
    {
        return icon;
    }

    /// <summary>
    /// XML-serializable snapshot of a collectable. The attributes dictionary is mirrored into
    /// KeyValueList because the dictionary itself is marked XmlIgnore.
    /// </summary>
    public class Data
    {
        private string id;
        private bool completed;
        private List<KeyValueData> list;
        private Dictionary<string, string> attributes;

        public Data() { }

        public Data(string id, bool completed)
        {
            ID = id;
            Completed = completed;
        }

        public Data(string id, bool completed, Dictionary<string, string> attributes)
            : this(id, completed)
        {
            Attributes = attributes;
        }

        [XmlAttribute("id")]
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public bool Completed
        {
            get
            {
                return completed;
            }
            set
            {
                completed = value;
            }
        }

        public List<KeyValueData> KeyValueList
        {
            get
            {
                return list;
            }
            set
            {
                list = value;
            }
        }

        [XmlIgnore]
        public Dictionary<string, string> Attributes
        {
            get
            {
                if (attributes != null) return attributes;

                attributes = new Dictionary<string, string>();

                foreach (KeyValueData kvd in list)
                {
                    attributes.Add(kvd.Key, kvd.Value);
                }

                return attributes;
            }
            // Setting the dictionary rebuilds KeyValueList, so the two stay in step for
            // serialization.
            set
            {
                attributes = value;
                list = new List<KeyValueData>();

                foreach (KeyValuePair<string, string> pair in attributes)
                {
                    list.Add(new KeyValueData(pair.Key, pair.Value));
                }
            }
        }
    }
}
