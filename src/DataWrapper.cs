using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static access to the parsed data plus the auto-play position inside the current topic.
/// </summary>
public static class DataWrapper
{
    public static Data data;
    public static int currentQuestionInTopic = 0;
    public static string currentTopic = string.Empty;

    /// <summary>
    /// Initialize data from json. This should be called once at very first initialization.
    /// </summary>
    public static void Initialize()
    {
        if (data != null)
        {
            Debug.Log("DataWrapper: data already initializd");
            return;
        }

        TextAsset textAsset = Resources.Load(Global.DATA_FILE_NAME, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            Debug.LogError("DataWrapper: data file initialize error");
            return;
        }

        // Loaded once from Resources/data; later calls keep the first result.
        data = new Data(new JSONObject(textAsset.text));
    }

    /// <summary>
    /// Get Chapter object.
    /// </summary>
    /// <param name="option"></param>
    /// <returns></returns>
    public static Chapter CreateChapter(string option)
    {
        if (data == null)
        {
            return null;
        }

        return data.GetChapter(option);
    }

    /// <summary>
    /// Get Item object through id.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static Item GetItem(string id)
    {
        if (data == null)
        {
            return null;
        }

        for (int i = 0; i < data.items.Length; i++)
        {
            if (data.items[i].id == id)
            {
                return data.items[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Get random question for auto play.
    /// </summary>
    /// <returns></returns>
    public static Item GetRandomQuestion()
    {
        if (data == null)
        {
            return null;
        }

        Item random_item = null;

        // Keeps drawing until an enabled question comes up; with none in the data this loop never
        // ends.
        do {
            random_item = data.items[Random.Range(0, data.items.Length)];
        } while (random_item == null || random_item.type != "question" || random_item.enabled == false);

        return random_item;
    }

    /// <summary>
    /// Get the next question within a topic in order for auto play.
    /// </summary>
    /// <returns></returns>
    public static Item GetSequenceQuestion()
    {
        if (data == null)
        {
            return null;
        }

        if (currentTopic.Contains("topic") == false)
        {
            return null;
        }

        // Topic ids carry their number after the first dash and question ids before it, so
        // "topic-3" matches questions such as "3-1"; ids without a numeric part there make
        // int.Parse throw.
        int topic_index = int.Parse(currentTopic.Split('-')[1]);
        List<Item> q_list = new List<Item>();

        // first group questions of current topic
        for (int i = 0; i < data.items.Length; i++)
        {
            if (data.items[i].type == "question")
            {
                int topic_number = int.Parse(data.items[i].id.Split('-')[0]);
                if (topic_index == topic_number)
                {
                    q_list.Add(data.items[i]);
                }
            }
        }

        Item return_item = null;

        // condition questions in current topic and not played yet
        while (currentQuestionInTopic < q_list.Count)
        {
            if (q_list[currentQuestionInTopic].enabled == true)
            {
                return_item = q_list[currentQuestionInTopic];
                break;
            }
            currentQuestionInTopic++;
        }

        // Moves past the returned question; once the list is used up, each call returns null and
        // the index keeps growing.
        currentQuestionInTopic++;
        return return_item;
    }
}
