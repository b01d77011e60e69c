/*
 * Checks small base-library helpers through xunit facts: paired marks, a text-to-value lookup
 * built from a DataTable, three-part versions, JSON in text and in files, a cache folder under a
 * root, and URL encoding in a named code page. Facts that touch the disk work under the temp
 * folder and delete what they made.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BraviRen.Common.Base.JSON;
using Xunit;

namespace BraviRen.Common.Base.Tests
{
    public class CommonTests
    {
        [Fact]
        public void PairsRefuseSelfAndSecondPartner()
        {
            PairString pairs = new PairString();
            pairs.AddPair("(", ")");
            // Registering the reverse of an existing pair does not throw.
            pairs.AddPair(")", "(");
            Assert.True(pairs.IsPair(")", "("));
            Assert.True(pairs.IsInPair(")"));
            Assert.Equal("(", pairs.GetPairedAnother(")"));
            Assert.Null(pairs.GetPairedAnother("["));
            // A mark paired with itself is refused, as is any pair where one side already has a
            // partner; the message names that mark and its partner, and the failed add leaves "["
            // unregistered.
            Assert.Equal("同一Mark不能成对", Assert.Throws<Exception>(() => pairs.AddPair("[", "[")).Message);
            Assert.Equal("(已经与)成对", Assert.Throws<Exception>(() => pairs.AddPair("(", "]")).Message);
            Assert.Equal(")已经与(成对", Assert.Throws<Exception>(() => pairs.AddPair("[", ")")).Message);
            Assert.False(pairs.IsInPair("["));
        }

        [Fact]
        public void ValueTextDicFindsItemsByText()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("VALUE", typeof(int));
            dt.Columns.Add("TEXT", typeof(string));
            dt.Rows.Add(1, "一");
            dt.Rows.Add(2, "二");
            ValueTextDic dic = ValueTextDic.FromDatatable(dt);
            Assert.Equal(2, dic.Get("二").Value);
            Assert.Equal("一", dic.Collection[0].ToString());
            // Get gives null, not an exception, for an unknown or a null text.
            Assert.Null(dic.Get("三"));
            Assert.Null(dic.Get(null));
            Assert.Equal("t", new ValueText<int>(5, "t").ToString());
        }

        [Fact]
        public void VersionsParseAndCompare()
        {
            BraviRenVersion v = BraviRenVersion.Parse("2.10.240315");
            Assert.Equal("2.10.240315", v.ToString());
            BraviRenVersion older;
            Assert.True(BraviRenVersion.TryParse("2.10.231231", out older));
            Assert.Equal(1, v.Compare(older));
            Assert.Equal(-1, BraviRenVersion.Compare(older, v));
            // 2.9 sorts below 2.10, so the parts compare as numbers, the first part before the
            // second.
            Assert.Equal(-1, BraviRenVersion.Compare(BraviRenVersion.Parse("2.9.991231"), v));
            Assert.Equal(1, BraviRenVersion.Compare(BraviRenVersion.Parse("3.1.010101"), v));
            Assert.Equal(0, v.Compare(BraviRenVersion.Parse(" 2.10.240315")));
            Assert.Equal(1, v.Compare(BraviRenVersion.Parse("2.0.240315")));
            // Each bad string fails and sets the out value to null; "241315" has six digits yet
            // fails, so that part is checked beyond its length.
            foreach (string bad in new[] { "2.10", "2.x.240315", "0.1.240315", "2.10.241315", "2.10.24031", "2.10.24a315" })
            {
                Assert.False(BraviRenVersion.TryParse(bad, out older), bad);
                Assert.Null(older);
            }
        }

        [Fact]
        public void JsonGoesToAFileAndBack()
        {
            List<int[]> data = new List<int[]> { new[] { 1, 2 }, new[] { 3 } };
            Assert.Equal("[[1,2],[3]]", JSONHelper.Serialize(data));
            Assert.Equal(data, JSONHelper.Deserialize<List<int[]>>("[[1,2],[3]]"));
            // Truncated JSON gives null, as does ReadArray on a missing file below.
            Assert.Null(JSONHelper.Deserialize<List<int[]>>("[[1,"));

            string path = Path.GetTempFileName();
            JSONHelper.WriteArray(data, path);
            Assert.Equal(data, JSONHelper.ReadArray<List<int[]>>(path));
            File.Delete(path);
            Assert.Null(JSONHelper.ReadArray<List<int[]>>(path));
        }

        [Fact]
        public void FileCacheNamesANewFolderWhenAsked()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            FileCache first = new FileCache(root, false);
            Assert.Equal(Path.Combine(root, "temp"), first.Path);
            using (FileStream fs = first.CreateOrOpenFileForWrite("a.txt", FileMode.Create))
            {
                fs.WriteByte(65);
            }
            Assert.True(first.Exists("a.txt"));
            // Without asking for a new folder, the existing temp is reused though it holds a file;
            // passing true picks temp1 because temp is taken.
            Assert.Equal(Path.Combine(root, "temp"), new FileCache(root, false).Path);
            FileCache second = new FileCache(root, true);
            Assert.Equal(Path.Combine(root, "temp1"), second.Path);
            Assert.False(second.Exists("a.txt"));
            Assert.ThrowsAny<IOException>(() => new FileCache(Path.Combine(first.Path, "a.txt"), false));
            Directory.Delete(root, true);
        }

        [Fact]
        public void UriPathSegmentsAreEncodedInTheNamedCodePage()
        {
            // Segments become lowercase percent-encoded gb2312 bytes, a space becomes %20, and a
            // slash follows the last segment, which in the second case puts it before the query,
            // kept as it was.
            Assert.Equal("http://host:8080/%c4%bf%c2%bc/a%20b.txt/", UriEncoder.EncodeUriString("http://host:8080/目录/a b.txt", "gb2312"));
            Assert.Equal("http://server/s/?q=1#f", UriEncoder.EncodeUriString("http://server/s?q=1#f", "gb2312"));
        }
    }
}
