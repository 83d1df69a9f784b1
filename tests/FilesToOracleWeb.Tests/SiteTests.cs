/*
 * Drives each page method of the running site through the shared Site fixture and checks the raw
 * strings it returns. These cover the page markup, the XML lists, the semicolon-joined loader
 * record, the validations, folder status, archiver options, date-select counting and the save,
 * change and delete round trip. Because xunit builds one Site for the whole class, the saved
 * loader, its folder and its database rows are shared by every test here. Tests that need a loader
 * of their own take a fresh name from Site.NewName and remove its row before they end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace FilesToOracleWeb.Tests
{
    /// <summary>
    /// Each job through its page method over HTTP against the started site.
    /// </summary>
    public class SiteTests : IClassFixture<Site>
    {
        /// <summary>
        /// One Site instance handed in by xunit for all tests of this class, so a file or row one
        /// test leaves behind is visible to the others.
        /// </summary>
        private readonly Site site;

        public SiteTests(Site site) { this.site = site; }

        [Fact]
        public void Page_OpensWithTheQueriesRead()
        {
            string page = site.Page();
            // The error label must render empty and the page must reference the GetLoader page
            // method.
            Assert.Contains("<span id=\"errLbl\" style=\"color:red\"></span>", page);
            Assert.Contains("PageMethods.GetLoader", page);
        }

        [Fact]
        public void Lists_HoldTheSavedLoader()
        {
            // Call gives back dynamic values, so the cast to string fixes the string overload of
            // Assert.Contains at compile time.
            Assert.Contains("<Name>" + site.Loader + "</Name>", (string)site.Call("GetNames", new { }));
            // The Directories entry is a slash plus only the last segment of the folder path, not
            // the full path.
            Assert.Contains("<Directories>/" + Path.GetFileName(site.Folder) + "</Directories>", (string)site.Call("GetDirectories", new { }));
            Assert.Contains("<procedures>PKG_LOAD.LOAD_ACCOUNTS</procedures>", (string)site.Call("GetProcedures", new { }));
            string mails = site.Call("GetMails", new { });
            // The mails come back HTML-escaped inside the XML, so the label markup appears as &lt;
            // and &gt;, with the two addresses drawn in different colors.
            Assert.Contains("&lt;label style='color:black'&gt;ivanov@example.com&lt;/label&gt;", mails);
            Assert.Contains("&lt;label style='color:red'&gt;nobody@example.com&lt;/label&gt;", mails);
        }

        [Fact]
        public void GetLoader_GivesFieldsAndMails()
        {
            // The name is sent lower-cased to show that the lookup ignores case; the answer is
            // percent-escaped, so it is unescaped before checking.
            string loader = Uri.UnescapeDataString(site.Call("GetLoader", new { name = site.Loader.ToLower() }));
            // The record is a chain of key=value pairs joined by semicolons; it holds the name in
            // its saved case and the full folder path.
            Assert.Contains(";Name=" + site.Loader + ";Path=" + site.Folder + ";", loader);
            Assert.Contains(";archivator=7z;archivator_string=x -y -o{dir} {file};procedures=PKG_LOAD.LOAD_ACCOUNTS;", loader);
            // The mails key comes last, so its label list ends the string.
            Assert.EndsWith(";mails=<label style='color:black'>ivanov@example.com</label>,<label style='color:red'>nobody@example.com</label>", loader);
        }

        [Fact]
        public void Validations_FoundAndNotFound()
        {
            // A leading space and lower case still count as found.
            Assert.True(site.Call("ValidateLoaderName", new { name = " " + site.Loader.ToLower() }));
            Assert.False(site.Call("ValidateLoaderName", new { name = Site.NewName() }));
            // A lower-case name qualified by its package is found, while the bare procedure name
            // without the package is not.
            Assert.True(site.Call("ValidateProcedure", new { procedure = "pkg_load.load_payments" }));
            Assert.False(site.Call("ValidateProcedure", new { procedure = "LOAD_PAYMENTS" }));
            // ValidateMail answers with the words valid and invalid rather than a bool.
            Assert.Equal("valid", site.Call("ValidateMail", new { mail = "petrova@example.com" }));
            Assert.Equal("invalid", site.Call("ValidateMail", new { mail = "*)(mail=*" }));
        }

        [Fact]
        public void GetStatusDir_FolderAndFile()
        {
            // This gives the in_*.txt pattern a match; the file stays in the shared folder after
            // the test.
            File.WriteAllText(Path.Combine(site.Folder, "in_20261214.txt"), "x");
            // The path is escaped the same way as the other page arguments; "Dir" asks whether a
            // folder exists and "File" asks whether a wildcard pattern matches.
            Func<string, string, string> status = (path, kind) =>
                site.Call("GetStatusDir", new { name = site.Loader, inputDir = Uri.EscapeDataString(path), DirOrFile = kind });
            Assert.Equal("OK", status(site.Folder, "Dir"));
            Assert.Equal("Fail", status(site.Folder + "/none", "Dir"));
            Assert.Equal("OK", status(site.Folder + "/in_*.txt", "File"));
            // No file in the folder matches out_*.txt, so the answer is Fail.
            Assert.Equal("Fail", status(site.Folder + "/out_*.txt", "File"));
        }

        [Fact]
        public void GetArchivators_GivesTheOptionString()
        {
            // The answer has an empty error key on success, followed by the option string with its
            // {file} and {dir} placeholders left unfilled.
            Assert.Equal("error=;archivator_str=-o {file} -d {dir}", site.Call("GetArchivators", new { archivator = "zip" }));
        }

        [Fact]
        public void CheckDateSelect_CountsDaysOrGivesTheError()
        {
            // The select contains spaces and equal signs, so it is escaped; CallParsed splits the
            // answer into its keys.
            Dictionary<string, string> counted = site.CallParsed("CheckDateSelect", new { select = Uri.EscapeDataString("year_num = 2026 and month_num = 12 and work_day = 1") });
            Assert.Equal("", counted["error"]);
            Assert.Equal("Число строк в результате запроса = 23", counted["result"]);
            // A malformed select fills error and leaves result empty, so a caller reads error
            // first.
            Dictionary<string, string> failed = site.CallParsed("CheckDateSelect", new { select = "cal_date quotaquota" });
            Assert.NotEqual("", failed["error"]);
            Assert.Equal("", failed["result"]);
        }

        [Fact]
        public void SaveChangeDelete()
        {
            // A fresh name keeps the shared loader untouched by this test.
            string name = Site.NewName();
            // Each call sends the same parameters apart from the mode and the path; the mail is
            // percent-escaped, with %40 standing for the at sign.
            Func<string, string, string> save = (mode, path) =>
                site.Call("SaveLoader", new { input_params = Site.Params(name, path, ""), name, SaveOrChange = mode, mails = "petrova%40example.com" });

            // Change is refused before any save, so the order save-then-change matters.
            Assert.StartsWith("ERROR: Загрузчик с таким именем отсутсвует!", save("change", "/a"));
            Assert.Equal("", save("save", "/a"));
            // A second save under the same name is refused.
            Assert.StartsWith("ERROR: Загрузчик с таким именем уже существует!", save("save", "/a"));
            // Change replaces the path /a with /b, which GetLoader then shows.
            Assert.Equal("", save("change", "/b"));
            string loader = Uri.UnescapeDataString(site.Call("GetLoader", new { name }));
            Assert.Contains(";Path=/b;", loader);
            Assert.Contains(";archivator=;", loader);
            // The mail is stored unescaped and wrapped in a label.
            Assert.EndsWith("petrova@example.com</label>", loader);

            // Delete answers an empty string on success; a second delete of the same name is
            // refused.
            Assert.Equal("", site.Call("DeleteLoader", new { name }));
            Assert.False(site.Call("ValidateLoaderName", new { name }));
            Assert.StartsWith("ERROR: Загрузчик с таким именем уже отсутвует!", site.Call("DeleteLoader", new { name }));

            string other = Site.NewName();
            // The row is inserted directly with a different created_user, bypassing SaveLoader;
            // its id is the largest id plus one, or 1 on an empty table.
            Site.Sql("insert into loaders (id, name, created_user) values ((select coalesce(max(id), 0) + 1 from loaders), :name, 'EXAMPLE\\other')", other);
            Assert.Contains("ERROR: Этот загрузчик был создан другим пользователем! Вы не можете его изменить!",
                (string)site.Call("SaveLoader", new { input_params = Site.Params(other, "/c", ""), name = other, SaveOrChange = "change", mails = "" }));
            // Both change and delete are refused for a loader another user created, and the row
            // stays, as the next check shows.
            Assert.StartsWith("ERROR: Этот загрузчик был создан другим пользователем! Вы не можете его удалить!", site.Call("DeleteLoader", new { name = other }));
            Assert.True(site.Call("ValidateLoaderName", new { name = other }));
            // The row is removed directly because DeleteLoader refuses it.
            Site.Sql("delete from loaders where name = :name", other);
        }

        [Fact]
        public void SaveUser_ThenStatusSeenAsThatUser()
        {
            // The user and password are percent-escaped as the page sends them; %5C is a
            // backslash, %2B a plus and %3B a semicolon. Success is "error=" with nothing after
            // it.
            Assert.Equal("error=", site.Call("SaveUser", new { name = site.Loader, user = "EXAMPLE%5Cloader", password = "p%2Bss%3B" }));
            Assert.Contains("EXAMPLE\\loader", (string)site.Call("GetNames", new { }));
            // With the user now saved on the shared loader, the folder status is still OK.
            Assert.Equal("OK", site.Call("GetStatusDir", new { name = site.Loader, inputDir = Uri.EscapeDataString(site.Folder), DirOrFile = "Dir" }));
        }
    }
}
