/*
 * Calls the app's helpers directly rather than through driver commands. JsonHelper maps nested
 * JSON arrays onto model classes and downloads pages as a coroutine. ModelManager loads, places,
 * rotates, scales and deletes model instances. AtlasController loads, stops, restarts and reloads
 * tracker data sets. Tests that need a live scene first start an AppRun with "network none" and
 * then call the singletons themselves.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IxsaLin;
using UnityEngine;
using Vuforia;
using Xunit;

namespace Tests
{
    public class JsonHelperTests
    {
        static JsonHelper<DBModel> Json => JsonHelper<DBModel>.GetInstance;
        static string[] Pics(DBModel[] m) => m.Select(x => x.pic).ToArray();

        [Fact]
        public void MapsArraysAtOneTwoAndThreeLevels()
        {
            // One level maps each element, turning a whitespace-only pic into null and ignoring
            // unknown fields such as x. With two or three keys, only the first element's inner
            // array is used, so z and the empty second items are never read.
            Assert.Equal(new[] { "a", null }, Pics(Json.GetJsonInfos<DBModel>("{\"data\":[{\"pic\":\"a\",\"url\":\"u\",\"x\":1},{\"pic\":\"  \",\"url\":\"v\",\"x\":2}]}", "data")));
            Assert.Equal(new[] { "b", "c" }, Pics(Json.GetJsonInfos<DBModel>("{\"data\":[{\"child\":[{\"pic\":\"b\"},{\"pic\":\"c\"}]},{\"child\":[{\"pic\":\"z\"}]}]}", "data", "child")));
            Assert.Equal(new[] { "d", "e" }, Pics(Json.GetJsonInfos<DBModel>("{\"data\":{\"list\":[{\"items\":[{\"pic\":\"d\"},{\"pic\":\"e\"}]},{\"items\":[]}]}}", "data", "list", "items")));
            // Null input gives null, not an empty array.
            Assert.Null(Json.GetJsonInfos<DBModel>(null, "data"));
            // Numeric fields are parsed from strings: "x1" into the int ID throws FormatException,
            // while "7" gives 7.
            Assert.Throws<FormatException>(() => JsonHelper<IdentifyModel>.GetInstance.GetJsonInfos<IdentifyModel>("{\"data\":[{\"ID\":\"x1\"}]}", "data"));
            Assert.Equal(7, JsonHelper<IdentifyModel>.GetInstance.GetJsonInfos<IdentifyModel>("{\"data\":[{\"ID\":\"7\",\"Note\":\"n\"}]}", "data")[0].ID);
            // A JSON null leaves a string field null.
            Assert.Null(Json.GetJsonInfos<DBModel>("{\"data\":[{\"pic\":\"a\",\"url\":null}]}", "data")[0].url);
        }

        public class Sized { public float f; public double d; }

        [Fact]
        public void DecimalsReadTheSameInEveryLocale()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // German formats decimals with a comma, so reading "2.5" and 1.25 correctly shows the
            // parsing ignores the current culture; the finally block restores the culture even if
            // an assertion fails.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                var m = JsonHelper<Sized>.GetInstance.GetJsonInfos<Sized>("{\"data\":[{\"f\":\"2.5\",\"d\":1.25}]}", "data")[0];
                Assert.Equal(2.5f, m.f);
                Assert.Equal(1.25, m.d);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void FlattensNestedArraysRowMajor()
        {
            string two = "{\"data\":[{\"child\":[{\"pic\":\"00\"},{\"pic\":\"01\"}]},{\"child\":[{\"pic\":\"10\"},{\"pic\":\"11\"}]}]}";
            // Unlike GetJsonInfos, GetAnoJsonInfos walks every element at each level and joins the
            // leaves with the outer index first.
            Assert.Equal(new[] { "00", "01", "10", "11" }, Pics(Json.GetAnoJsonInfos<DBModel>(two, "data", "child")));
            string R(int i, int j) => $"{{\"t\":[{{\"pic\":\"{i}{j}0\"}},{{\"pic\":\"{i}{j}1\"}}]}}";
            string three = $"{{\"data\":[{{\"s\":[{R(0, 0)},{R(0, 1)},{R(0, 2)}]}},{{\"s\":[{R(1, 0)},{R(1, 1)},{R(1, 2)}]}}]}}";
            var flat = Pics(Json.GetAnoJsonInfos<DBModel>(three, "data", "s", "t"));
            Assert.Equal(12, flat.Length);
            // Leaf [i][j][k] lands at (i*3+j)*2+k. For 1,2,1 that is (3+2)*2+1 = 11, the last
            // slot, holding "121"; slot 2 is 0,1,0, holding "010".
            Assert.Equal("121", flat[(1 * 3 + 2) * 2 + 1]);
            Assert.Equal("010", flat[2]);
            Assert.Null(Json.GetAnoJsonInfos<DBModel>(null, "data", "s"));
        }

        [Fact]
        public void MatchKeyMapsFirstMatchingEntryOnly()
        {
            string info = "{\"data\":[{\"name\":\"a\",\"child\":[{\"pic\":\"a0\"}]},{\"name\":null},{\"name\":\" b \",\"child\":[{\"pic\":\"b0\"},{\"pic\":\"b1\"}]},{\"name\":\"b\",\"child\":[{\"pic\":\"c0\"}]}]}";
            // Only the first entry whose trimmed name equals the key is used: " b " matches, so b0
            // and b1 come back, and the later "b" entry holding c0 is skipped. The null name is
            // passed over. Matching is case-sensitive, so "B" gives an empty array rather than
            // null.
            Assert.Equal(new[] { "b0", "b1" }, Pics(Json.GetJsonInfosMatchKey(info, "data", "name", "b", "child")));
            Assert.Empty(Json.GetJsonInfosMatchKey(info, "data", "name", "B", "child"));
            string R(string p) => $"{{\"t\":[{{\"pic\":\"{p}0\"}},{{\"pic\":\"{p}1\"}}]}}";
            string deep = $"{{\"data\":[{{\"name\":\"x\",\"s\":[{R("x")}]}},{{\"name\":\"y\",\"s\":[{R("p")},{R("q")},{R("r")}]}}]}}";
            // With more keys after the match, all the matched entry's s elements are flattened in
            // order, two leaves each from p, q and r.
            var flat = Pics(Json.GetJsonInfosMatchKey(deep, "data", "name", "y", "s", "t"));
            Assert.Equal(new[] { "p0", "p1", "q0", "q1", "r0", "r1" }, flat);
            Assert.Null(Json.GetJsonInfosMatchKey(null, "data", "name", "y", "s"));
            // JsonErrorCode trims the value, and a JSON null gives an empty string.
            Assert.Equal("200", Json.JsonErrorCode("{\"code\":\" 200 \"}", "code"));
            Assert.Equal("", Json.JsonErrorCode("{\"code\":null}", "code"));
        }

        [Fact]
        public void HttpGetCallsBackWithPageText()
        {
            var run = new AppRun(null, "network none");
            string text = null; bool? done = null;
            // The page is served by the ad server that AppRun starts on port 8765. HttpGet runs as
            // a coroutine, so nothing arrives until Engine.Frame advances it; one frame later the
            // text callback holds the page and done is true.
            run.scene.uiRoot.StartCoroutine(Json.HttpGet("http://127.0.0.1:8765/YOUR_API_KEY", t => text = t, d => done = d));
            Assert.Null(text);
            Engine.Frame();
            Assert.Contains("ad0.png", text);
            Assert.True(done);

            text = null;
            // A missing page calls only the done callback, with false, and the text stays null.
            run.scene.uiRoot.StartCoroutine(Json.HttpGet("http://127.0.0.1:8765/missing", t => text = t, d => done = d));
            Engine.Frame();
            Assert.Null(text);
            Assert.False(done);
        }
    }

    public class ModelManagerTests
    {
        static ModelManager Models => ModelManager.instance;

        [Fact]
        public void ResourceModelsLoadOnceUnderParentWithinAllowList()
        {
            var run = new AppRun(null, "network none");
            var parent = new GameObject("holder").transform;
            parent.position = new Vector3(10, 0, 0);
            // The second Dinosaur load adds no second instance. Unlisted creates nothing, yet its
            // name is still stored as Conf's ModelName.
            Models.ResShowModel("Dinosaur", "Prefab/ProductPrefab/", parent);
            Models.ResShowModel("Dinosaur", "Prefab/ProductPrefab/", parent);
            Models.ResShowModel("Unlisted", "Prefab/ProductPrefab/");
            var dino = Models._AllLoadedModel.Keys.Single();
            Assert.Same(parent, dino.transform.parent);
            Assert.Equal("Unlisted", Conf.instance.ModelName);

            var rt = new RenderTexture(4, 4, 0);
            // ResShowModelMat gives the loaded model the render texture as its main texture.
            Models.ResShowModelMat("Fish", "Prefab/ColARPrefab/", rt);
            Assert.Same(rt, GameObject.Find("Fish").GetComponent<TargetModel>().m_Model.mainTexture);

            // DeleteObject destroys the instance, which then tests false, and drops it from
            // _AllLoadedModel, whose values are model names.
            Models.DeleteObject("Dinosaur");
            Assert.False(dino);
            Assert.Equal(new[] { "Fish" }, Models._AllLoadedModel.Values);
            Models.ResShowModel("Dinosaur", "Prefab/ProductPrefab/");
            Assert.Equal(2, Models._AllLoadedModel.Count);
            // DeleteAllObject empties the dictionary and destroys the instances, so Find no longer
            // sees Fish.
            Models.DeleteAllObject();
            Assert.Empty(Models._AllLoadedModel);
            Assert.Null(GameObject.Find("Fish"));
        }

        [Fact]
        public void RemoteModelsComeFromCallersTemplates()
        {
            var run = new AppRun(null, "network none");
            var template = Resources.Load<GameObject>("Prefab/ColARPrefab/Butterfly");
            // _AllModel maps template objects supplied by the caller to names; GetTransform gives
            // the template's own transform, or null for an unknown name.
            Models._AllModel[template] = "Butterfly";
            Assert.Same(template.transform, Models.GetTransform("Butterfly"));
            Assert.Null(Models.GetTransform("Nothing"));

            var parent = new GameObject("holder").transform;
            parent.position = new Vector3(0, 5, 0);
            // The given position is in world space: with the parent at (0,5,0), the instance sits
            // at (1,2,3) in the world and (1,-3,3) locally. The second call, with no position,
            // adds a second instance.
            Models.ShowModel("Butterfly", new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0), parent);
            Models.ShowModel("Butterfly");
            Assert.Equal(2, Models._AllLoadedModel.Count);
            var first = Models._AllLoadedModel.Keys.First();
            Assert.Equal("(1.0, 2.0, 3.0)", first.transform.position.ToString());
            Assert.Equal("(1.0, -3.0, 3.0)", first.transform.localPosition.ToString());
            // Once instances of Butterfly exist, both lookups give null for that name.
            Assert.Null(Models.GetTransform("Butterfly"));
            Assert.Null(Models.GetGameObject("Butterfly"));

            Models.DeleteAllObject();
            var rt = new RenderTexture(4, 4, 0);
            // Two OnlyShowModel calls still leave one instance, and it carries the render texture.
            Models.OnlyShowModel("Butterfly", rt, parent);
            Models.OnlyShowModel("Butterfly", rt, parent);
            Assert.Same(rt, Models._AllLoadedModel.Keys.Single().GetComponent<TargetModel>().m_Model.mainTexture);

            first = Models._AllLoadedModel.Keys.Single();
            first.SetActive(false);
            // ShowHidden reactivates loaded instances that were deactivated.
            Models.ShowHidden();
            Assert.True(first.activeSelf);
        }

        [Fact]
        public void RotateAndScaleActOnTemplatesAboutCameraAxes()
        {
            var run = new AppRun(null, "network none");
            var template = new GameObject("template");
            Models._AllModel[template] = "Panda";
            var cam = run.scene.arCam.GetComponent<Camera>();
            run.scene.arCam.rotation = Quaternion.Euler(0, 90, 0);
            Models.RotateObject("Panda", 90, "z", cam);
            // With the camera turned 90° about y, its z axis is world x, so 90° about that axis
            // tips the template's up from (0,1,0) onto world forward (0,0,1).
            Assert.True(Vector3.Distance(Vector3.forward, template.transform.up) < 1e-4f, template.transform.up.ToString());
            var before = template.transform.rotation;
            // The unknown axis "w" leaves the rotation unchanged, and the overload that takes a
            // rotation returns it unchanged for 0 degrees.
            Models.RotateObject("Panda", 45, "w", cam);
            Assert.Equal(before, template.transform.rotation);
            Assert.Equal(before, Models.RotateObject(before, 0, "x", cam));
            // Scaling multiplies the current scale: 1 × 2 × 1.5 = 3 on each axis.
            Models.ScaleObject("Panda", 2);
            Models.ScaleObject("Panda", 1.5f);
            Assert.Equal("(3.0, 3.0, 3.0)", template.transform.localScale.ToString());
        }
    }

    public class AtlasControllerTests
    {
        [Fact]
        public void DataSetLoadsTracksStopsStartsAndReloadsAfterDestroy()
        {
            var run = new AppRun(null, "network none");
            var file = Path.Combine(run.data, "Extra.xml");
            // A data-set file with a single image target named extra, written into the run's own
            // folder.
            File.WriteAllText(file, "<QCARConfig><Tracking><ImageTarget name=\"extra\" size=\"10 10\"/></Tracking></QCARConfig>");
            var atlas = MonoSingleton<AtlasController>.instance;
            var tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
            atlas.DestroyDataSet();
            Assert.Empty(tracker.GetActiveDataSets());

            // Loading the file URL starts the tracker; the new extra page reports tracking, while
            // dinosaur's page does not.
            atlas.GetDataSet("file://" + file);
            Assert.True(tracker.IsActive);
            var page = Host.Scene.Page("extra");
            Assert.True(page.ReportStatus(TrackableBehaviour.Status.TRACKED));
            Assert.False(Host.Scene.Page("dinosaur").ReportStatus(TrackableBehaviour.Status.TRACKED));
            // After 0.2 s, IdentifyList holds 6 pages and extra no longer reports tracking.
            run.Do("wait 0.2");
            Assert.Equal(6, Conf.instance.IdentifyList.Count);
            Assert.False(page.ReportStatus(TrackableBehaviour.Status.TRACKED));

            page.gameObject.SetActive(true);
            page.enabled = true;
            // RemoveDataSet stops the page from reporting. GetDataSet then restarts it whatever
            // its argument, leaving exactly one active data set.
            atlas.RemoveDataSet();
            Assert.False(page.ReportStatus(TrackableBehaviour.Status.TRACKED));
            atlas.GetDataSet("ignored");
            Assert.True(page.ReportStatus(TrackableBehaviour.Status.TRACKED));
            Assert.Single(tracker.GetActiveDataSets());

            // After DestroyDataSet, loading the file again by plain path creates a second
            // TrackableBehaviour named extra instead of reusing the first one.
            atlas.DestroyDataSet();
            Assert.False(page.ReportStatus(TrackableBehaviour.Status.TRACKED));
            atlas.GetDataSet(file);
            Assert.Equal(2, Resources.FindObjectsOfTypeAll<TrackableBehaviour>().Count(t => t.TrackableName == "extra"));
        }
    }
}
