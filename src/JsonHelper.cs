/*
 * Turns JSON text into arrays of typed objects by reflection, and fetches text over HTTP in a
 * coroutine. Each Get method parses the text with LitJson and walks down one to three named
 * levels. It takes field names from the keys of the first element at the deepest level and
 * resolves them once to public fields of the target type. Every element is then reduced to strings
 * in that key order and passed to InitPropertInfos, which creates an instance and converts each
 * non-empty string to its field's type. The field list and the value list are paired by index, so
 * their order must stay in step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using LitJson;
using UnityEngine;

public class JsonHelper<T> : MonoBehaviour
{
    /// <summary>
    /// One shared instance per closed type argument, created lazily by GetInstance and never
    /// replaced afterwards.
    /// </summary>
    private static JsonHelper<T> json;

    public static JsonHelper<T> GetInstance
    {
        get
        {
            // The cast to object compares references directly and bypasses Unity's overloaded
            // equality for MonoBehaviour objects, so only a true null reference leads to creation.
            if ((object)json == null)
            {
                json = new JsonHelper<T>();
            }

            return json;
        }
    }

    /// <summary>
    /// 请求Json异常判断
    /// </summary>
    /// <param name="Url"></param>
    /// <param name="exception"></param>
    public IEnumerator HttpGet(string Url, Action<string> exception, Action<bool> download = null)
    {

        // The yield resumes once the request has finished. On success the response text goes to
        // the exception callback, then download receives true. On an error only download(false) is
        // called, and only if download was given.
        WWW www2 = new WWW(Url);
        yield return www2;
        while (!www2.isDone)
        {
            if (download != null)
                download(false);
            Debug.Log(false);
        }
        if (www2.isDone && www2.error == null)
        {
            if (exception != null)
                exception(www2.text);
            if (download != null)
                download(true);
        }
        else if (download != null)
            download(false);


        Debug.Log(www2.text);
        www2.Dispose();
    }

    public string JsonErrorCode(string info, string key)
    {
        // Reads one top-level key and returns its text trimmed; for {"code": 200} and key "code"
        // the result is "200".
        JsonData data = JsonMapper.ToObject(info);
        Debug.Log(data[key]);
        return Convert.ToString(data[key]).Trim();
    }


    /// <summary>
    /// 一级Or二级Json
    /// </summary>
    /// <typeparam name="T0"></typeparam>
    /// <param name="info"></param>
    /// <param name="key"></param>
    /// <param name="seckey"></param>
    /// <returns></returns>
    public T0[] GetJsonInfos<T0>(string info, string key, string seckey = "", string thrkey = "")
    {
        // Returns null when info is null or when key is absent at the top level. With seckey
        // empty, key must name an array of objects; the other branches go one or two keys deeper
        // before reading the array.
        if (info == null)
        {
            Debug.Log("待解析的 Json 数据位空........");
            return null;
        }

        JsonData JsonData = JsonMapper.ToObject(info);
        if (!JsonData.ContainsKey(key))
        {
            Debug.Log(" Json 数据的 key 不存在.......");
            return null;
        }

        // 获得并保存 Json 解析的属性名称
        List<string> jsonline = new List<string>();
        int Level1 = 0;
        if (seckey == string.Empty)
        {

            // Field names come from the first element only, so every element is read with that key
            // set. An empty array fails at this index.
            jsonline = GetJsonPropert(JsonData[key][0].ToJson());
            Level1 = JsonData[key].Count;

            FieldInfo[] PropertKeys = GetpropertInfos<T0>(jsonline);
            Debug.Log("JsonHelper:  " + PropertKeys.Length);
            string[] seglinevalue = new string[Level1];
            T0[] Info = new T0[Level1];

            // Example: {"data":[{"pic":"a.png","url":"x"},{"pic":"b.png","url":"y"}]} with key
            // "data" and T0 = DBModel gives two DBModel objects; the first has pic "a.png" and url
            // "x".
            for (int i = 0; i < Level1; i++)
            {
                seglinevalue = GetSingleJsonList(JsonData[key][i].ToJson(), jsonline);
                Info[i] = InitPropertInfos<T0>(seglinevalue, PropertKeys);
            }
            return Info;
        }
        else
        {
            if (thrkey == string.Empty)
            {
                string json2 = JsonData[key].ToJson();
                json2 = json2.Substring(1, json2.Length - 1);
                JsonData data2 = JsonMapper.ToObject(json2);

                jsonline = GetJsonPropert(data2[seckey][0].ToJson());
                Level1 = data2[seckey].Count;

                FieldInfo[] PropertKeys = GetpropertInfos<T0>(jsonline);
                string[] seglinevalue = new string[Level1];
                T0[] Info = new T0[Level1];

                for (int i = 0; i < Level1; i++)
                {
                    seglinevalue = GetSingleJsonList(data2[seckey][i].ToJson(), jsonline);
                    Info[i] = InitPropertInfos<T0>(seglinevalue, PropertKeys);
                }
                return Info;
            }
            else
            {
                string json3 = JsonData[key][seckey].ToJson();
                Debug.Log(json3);
                json3 = json3.Substring(1, json3.Length - 1);
                JsonData data3= JsonMapper.ToObject(json3);

                jsonline = GetJsonPropert(data3[thrkey][0].ToJson());
                Level1 = data3[thrkey].Count;

                FieldInfo[] PropertKeys = GetpropertInfos<T0>(jsonline);
                Debug.Log(PropertKeys.Length);
                string[] seglinevalue = new string[Level1];
                T0[] Info = new T0[Level1];

                for (int i = 0; i < Level1; i++)
                {
                    seglinevalue = GetSingleJsonList(data3[thrkey][i].ToJson(), jsonline);
                    Info[i] = InitPropertInfos<T0>(seglinevalue, PropertKeys);
                }
                return Info;
            }
        }
     
    }



    /// <summary>
    /// 多层级数据解析
    /// </summary>
    /// <typeparam name="T0"></typeparam>
    /// <param name="info"></param>
    /// <param name="key"></param>
    /// <param name="seckey"></param>
    /// <returns></returns>
    public T0[] GetAnoJsonInfos<T0>(string info, string key, string seckey, string thrkey = "")
    {
        // Flattens nested arrays into one array. It covers every element i under key, every item j
        // under seckey, and, when thrkey is set, every item k under thrkey.
        if (info == null)
        {
            Debug.Log("待解析的 Json 数据位空........");
            return null;
        }

        JsonData JsonData = JsonMapper.ToObject(info);
        if (!JsonData.ContainsKey(key))
        {
            Debug.Log(" Json 数据的 key 不存在.......");
            return null;
        }

        // 获得并保存 Json 解析的属性名称
        List<string> jsonline = new List<string>();
        int Level1 = 0;
        int Level2 = 0;
        int Level3 = 0;

        string json = JsonData[key].ToJson();
        json = json.Substring(1, json.Length - 1);
        JsonData data2 = JsonMapper.ToObject(json);

        jsonline = GetJsonPropert(data2[seckey][0].ToJson());
        // Level1 counts the outer elements, while Level2 and Level3 are taken once and reused for
        // every outer element, so each nested array is read up to those counts.
        Level1 = JsonData[key].Count;
        Level2 = data2[seckey].Count;

        if (thrkey != string.Empty)
        {
            string json2 = data2[seckey].ToJson();
            json2 = json2.Substring(1, json2.Length - 1);
            JsonData data3 = JsonMapper.ToObject(json2);

            jsonline = GetJsonPropert(data3[thrkey][0].ToJson());
            Level3 = data3[thrkey].Count;

            FieldInfo[] PropertKeys = GetpropertInfos<T0>(jsonline);
            string[] seglinevalue = new string[Level2];
            T0[] Info = new T0[Level1 * Level2 * Level3];

            for (int i = 0; i < Level1; i++)
            {
                for (int j = 0; j < Level2; j++)
                {
                    for (int k = 0; k < Level3; k++)
                    {
                        seglinevalue = GetSingleJsonList(JsonData[key][i][seckey][j][thrkey][k].ToJson(), jsonline);
                        // Row-major flattening: with Level1 = 2, Level2 = 3 and Level3 = 4, item i
                        // = 1, j = 2, k = 3 lands at (1 * 3 + 2) * 4 + 3 = 23, the last of 24
                        // slots.
                        Info[(i * Level2 + j) * Level3 + k] = InitPropertInfos<T0>(seglinevalue, PropertKeys);
                    }
                }
            }
            return Info;
        }
        else
        {
             Debug.Log(jsonline.Count);
            FieldInfo[] PropertKeys = GetpropertInfos<T0>(jsonline);
            Debug.Log("sssssl");
            string[] seglinevalue = new string[Level2];
            T0[] Info = new T0[Level1 * Level2];

            for (int i = 0; i < Level1; i++)
            {
                for (int j = 0; j < Level2; j++)
                {
                    seglinevalue = GetSingleJsonList(JsonData[key][i][seckey][j].ToJson(), jsonline);
                    // Same ordering without the third level: with Level2 = 3, element i = 1 and
                    // item j = 2 land at 1 * 3 + 2 = 5.
                    Info[i * Level2 + j] = InitPropertInfos<T0>(seglinevalue, PropertKeys);
                }
            }
            return Info;
        }
      
    }

    /// <summary>
    ///  匹配Key
    /// </summary>
    /// <param name="info"></param>
    /// <param name="key"></param>
    /// <param name="seckey"></param>
    /// <returns></returns>
    public T[] GetJsonInfosMatchKey(string info, string key, string matchkey, string matchvalue, string seckey, string thrkey = "")
    {
        // Uses the class's own T rather than a method type argument. Returns null for null info or
        // a missing key, and an empty array when no element matches.
        if (info == null)
        {
            Debug.Log("待解析的 Json 数据位空........");
            return null;
        }

        JsonData JsonData = JsonMapper.ToObject(info);
        if (!JsonData.ContainsKey(key))
        {
            Debug.Log(" Json 数据的 key 不存在.......");
            return null;
        }


        // 获得并保存 Json 解析的属性名称
        List<string> jsonline = new List<string>();
        int Level1 = JsonData[key].Count;

        //匹配Key值
        int indexNum = 0;
        bool issucess = false;

        Debug.Log(JsonData.Count + "sssss");

        // Linear search for the first element under key whose matchkey value, as trimmed text,
        // equals matchvalue exactly (ordinal and case-sensitive); later matches are ignored.
        for (int i = 0; i < Level1; i++)
        {
            Debug.Log(Convert.ToString(JsonData[key][i][matchkey]).Trim());
            Debug.Log(matchvalue + "......");

            if (Convert.ToString(JsonData[key][i][matchkey]).Trim().Equals(matchvalue))
            {
                Debug.Log(matchvalue + "........");
                indexNum = i;
                issucess = true;
                break;
            }
        }
        if (!issucess)
        {
            return new T[0];
        }


        if (thrkey == string.Empty)
        {
            string json = JsonData[key].ToJson();
            json = json.Substring(1, json.Length - 1);
            JsonData data = JsonMapper.ToObject(json);

            jsonline = GetJsonPropert(data[seckey][0].ToJson());
            // Only the matched element's seckey array is read, and its length sets the result
            // size.
            Level1 = JsonData[key][indexNum][seckey].Count;

            FieldInfo[] PropertKeys = GetpropertInfos<T>(jsonline);
            Debug.Log(PropertKeys.Length);
            string[] seglinevalue = new string[Level1];
            T[] Info = new T[Level1];
            for (int j = 0; j < Level1; j++)
            {
                seglinevalue = GetSingleJsonList(JsonData[key][indexNum][seckey][j].ToJson(), jsonline);
                Info[j] = InitPropertInfos<T>(seglinevalue, PropertKeys);
            }
            return Info;
        }
        else
        {

            string json2 = JsonData[key][indexNum][seckey].ToJson();
            json2 = json2.Substring(1, json2.Length - 1);
            JsonData data2 = JsonMapper.ToObject(json2);

            jsonline = GetJsonPropert(data2[thrkey][0].ToJson());
            Level1 = JsonData[key][indexNum][seckey].Count;
            // The thrkey count is taken from the first seckey entry and used for all entries. With
            // 2 entries of 3 items each, the result holds 6 objects, and entry j, item k sits at j
            // * 3 + k.
            int Level2 = JsonData[key][indexNum][seckey][0][thrkey].Count;

            FieldInfo[] PropertKeys = GetpropertInfos<T>(jsonline);
            Debug.Log(PropertKeys.Length);
            string[] seglinevalue = new string[Level1];
            T[] Info = new T[Level1 * Level2];
            for (int j = 0; j < Level1; j++)
            {
                for (int k = 0; k < Level2; k++)
                {
                    Debug.Log(JsonData[key][indexNum][seckey][j][thrkey][k].ToJson());
                    seglinevalue = GetSingleJsonList(JsonData[key][indexNum][seckey][j][thrkey][k].ToJson(), jsonline);
                    Info[j * Level2 + k] = InitPropertInfos<T>(seglinevalue, PropertKeys);

                }
            }
            return Info;
        }

    }
    #region 获取Json元素

    /// <summary>
    /// Lists the keys of one JSON object in the order LitJson returns them. This order fixes the
    /// index pairing between the field array and every value array built later.
    /// </summary>
    List<string> GetJsonPropert(string line)
    {
        List<string> SegInfo = new List<string>();
        JsonData JsonStr = JsonMapper.ToObject(line);
        IDictionary data = JsonStr as IDictionary;
        foreach (string key in data.Keys)
        {
            SegInfo.Add(key);
        }
        return SegInfo;
    }

    /// <summary>
    /// Resolves each key to a public field of T0 by exact, case-sensitive name; properties and
    /// non-public fields are not found. An unmatched key leaves a null slot, kept so indexes still
    /// line up with the value array, and InitPropertInfos skips it.
    /// </summary>
    FieldInfo[] GetpropertInfos<T0>(List<string> keys)
    {
        Type type = typeof(T0);
        FieldInfo[] fields = new FieldInfo[keys.Count];
        for (int i = 0; i < keys.Count; i++)
        {
            Debug.Log("JsonHelper:  " + keys[i] + string.Empty + i);
            fields[i] = type.GetField(keys[i]);
            if (fields[i] == null)
            {
                Debug.Log("找不到该属性.........");
                continue;
            }
            else
            {
                Debug.Log(fields[i] + ".......");
            }
        }
        return fields;
    }
    #endregion

    /// <summary>
    /// Reads each listed key from one element, giving strings aligned by index with the field array
    /// from GetpropertInfos.
    /// </summary>
    string[] GetSingleJsonList(string jsonline, List<string> propert)
    {
        string[] values = new string[propert.Count];

        for (int i = 0; i < propert.Count; i++)
        {
            JsonData data = JsonMapper.ToObject(jsonline);
            // A null value gives an empty text, which leaves the field at its default; decimals
            // are written with a dot whatever the device locale.
            JsonData value = data[propert[i]];
            string str = value == null ? string.Empty : value.IsDouble ? ((double)value).ToString(CultureInfo.InvariantCulture) : value.ToString();
            values[i] = str;
        }
        return values;
    }



    #region 初始化实体类数据
    /// <summary>
    /// Creates T0 through its parameterless constructor and assigns each value whose field was
    /// found and whose text is not blank; a blank value leaves the field at its default. A
    /// conversion failure is logged with the field name and rethrown, so one bad value aborts the
    /// whole array.
    /// </summary>
    public T0 InitPropertInfos<T0>(string[] values, FieldInfo[] fields)
    {
        T0 segkitem = System.Activator.CreateInstance<T0>();
        for (int i = 0; i < fields.Length; i++)
        {
            if (fields[i] == null)
                continue;

            if (string.IsNullOrEmpty(values[i].Trim()))
                continue;
            try
            {
                AnalysePropertValue<T0>(segkitem, fields[i], values[i]);
            }
            catch
            {
                Debug.Log("Info: " + values + " for:" + fields[i].Name);
                throw;
            }
        }
        return segkitem;
    }

    /// <summary>
    /// Enum.Parse accepts a case-sensitive member name or a number as text. Any field type other
    /// than enum, int, float or double receives the raw string, so a field that cannot hold a
    /// string makes SetValue throw.
    /// </summary>
    public void AnalysePropertValue<T0>(T0 obj, FieldInfo field, string valueStr)
    {
        object value = null;

        if (field.FieldType.IsEnum)
        {
            value = Enum.Parse(field.FieldType, valueStr);
        }
        else if (field.FieldType == typeof(int))
        {
            value = int.Parse(valueStr);
        }
        else if (field.FieldType == typeof(float))
        {
            // float and double parse with a dot as the decimal separator, as JSON writes them,
            // whatever the device locale.
            value = float.Parse(valueStr, CultureInfo.InvariantCulture);
        }
        else if (field.FieldType == typeof(double))
        {
            value = double.Parse(valueStr, CultureInfo.InvariantCulture);
        }
        else
        {
            value = valueStr;
        }

        if (value == null)
        {
            return;
        }

        field.SetValue(obj, value);
    }
    #endregion
}
