/*
 * Exercises Filelib against a real directory under Site.FilesRoot and the SkFiles table at once,
 * checking after each step that disk and rows agree. Library seeds a root folder row and its
 * directory, because Filelib methods take parent folder ids. FindFile turns a fullName back into
 * an id, with 0 meaning not found. Row flattens a row into "parentId|file|path|fullName" for exact
 * comparisons. Within each test the steps build on the ids and files left by earlier steps, so
 * their order matters.
 */
using System;
using System.IO;
using ValtaVik;
using Xunit;

namespace Tests.Content
{
	public class FilelibTests : InRequest
	{
		public FilelibTests(SiteFixture site) : base(site) { }

		// A library's root folder row (fullName "name/") and its directory under FilesRoot.
		private int Library(string name)
		{
			Directory.CreateDirectory(Path.Combine(Site.FilesRoot, name));
			Sql sql = Db();
			// The root row has an empty path and a fullName ending in '/', the same shape FindFile
			// is later given for folders such as "lib1/docs/"; libraryId is always 1 here.
			sql.ExecuteQuery("INSERT INTO SkFiles (libraryId, [file], path, fullName, isFolder) VALUES (1, N'" + name + "', N'', N'" + name + "/', 1)");
			// LastId is read from the same Sql instance that ran the insert, so it is this root
			// row's id.
			return sql.LastId;
		}

		private string Disk(string relative) { return Path.Combine(Site.FilesRoot, relative); }

		private static string Row(int id)
		{
			// Rows[0] expects the id to exist; joining the ItemArray gives, for a.txt in folder 5,
			// "5|a.txt|lib1/docs/|lib1/docs/a.txt".
			object[] r = Db().LoadQuery("SELECT parentId, [file], path, fullName FROM SkFiles WHERE id=" + id).Rows[0].ItemArray;
			return string.Join("|", r);
		}

		[Fact]
		public void Files_OnDiskAndInSkFilesTogether()
		{
			int root = Library("lib1");
			string error = "";
			Assert.True(Filelib.CreateFolder(root, "docs", 7, ref error));
			int docs = Filelib.FindFile("lib1/docs/");
			Assert.True(Directory.Exists(Disk("lib1/docs")));
			File.WriteAllText(Disk("lib1/docs/a.txt"), "hello");
			// A file written straight to disk has no row yet, so FindFile returns 0 until AddFile
			// registers it.
			Assert.Equal(0, Filelib.FindFile("lib1/docs/a.txt"));
			int a = Filelib.AddFile(docs, "a.txt", 7, ref error);
			Assert.Equal(a, Filelib.FindFile("lib1/docs/a.txt"));
			Assert.Equal(docs + "|a.txt|lib1/docs/|lib1/docs/a.txt", Row(a));
			// The size is the byte length of "hello", 5.
			Assert.Equal(5L, Filelib.GetFileSize(a));

			Sql sql = Db();
			Assert.True(Filelib.CopyFile(sql, a, docs, "b.txt", true, ref error));
			// A second copy to the same name fails and sets error instead of overwriting.
			Assert.False(Filelib.CopyFile(sql, a, docs, "b.txt", true, ref error));
			Assert.Equal("File already exists.", error);
			int b = Filelib.FindFile("lib1/docs/b.txt");
			Assert.Equal("lib1/docs/b.txt", Filelib.GetFile(b));
			Assert.Equal(docs + "|b.txt|lib1/docs/|lib1/docs/b.txt", Row(b));
			// MoveFile keeps the row id b and rewrites its parentId, file, path and fullName for
			// the new folder and name.
			Assert.True(Filelib.MoveFile(sql, b, root, "c.txt", true, ref error), error);
			Assert.Equal(root + "|c.txt|lib1/|lib1/c.txt", Row(b));
			Assert.Equal("lib1/c.txt", Filelib.GetFile(b));
			// A move onto an existing target fails and leaves both the source row and its file
			// where they were.
			Assert.False(Filelib.MoveFile(sql, a, root, "c.txt", true, ref error));
			Assert.Equal("File already exists.", error);
			Assert.Equal("lib1/docs/a.txt", Filelib.GetFile(a));
			Assert.True(File.Exists(Disk("lib1/docs/a.txt")));
			// With false as the fifth argument the same move returns false, and c.txt stays on
			// disk with its contents.
			Assert.False(Filelib.MoveFile(sql, b, root, "c.txt", false, ref error));
			Assert.Equal("hello", File.ReadAllText(Disk("lib1/c.txt")));
			Assert.False(File.Exists(Disk("lib1/docs/b.txt")));

			Assert.True(Filelib.CreateFolder(root, "archive", 7, ref error));
			int archive = Filelib.FindFile("lib1/archive/");
			// Copy places docs itself, not only its contents, inside archive, giving
			// archive/docs/a.txt.
			Assert.True(Filelib.Copy(docs, archive, ref error));
			Assert.True(File.Exists(Disk("lib1/archive/docs/a.txt")));
			// Moving archive into docs carries its whole subtree along, and the old directory no
			// longer exists.
			Assert.True(Filelib.Move(archive, docs, ref error), error);
			Assert.True(File.Exists(Disk("lib1/docs/archive/docs/a.txt")));
			Assert.False(Directory.Exists(Disk("lib1/archive")));
			Assert.True(Filelib.FindFile("lib1/docs/archive/docs/a.txt") > 0);
			// Renaming docs rewrites path and fullName of every row below it, checked here three
			// levels down.
			Assert.True(Filelib.RenameFolder(docs, "papers", ref error));
			Assert.Equal(Filelib.FindFile("lib1/papers/archive/docs/") + "|a.txt|lib1/papers/archive/docs/|lib1/papers/archive/docs/a.txt", Row(Filelib.FindFile("lib1/papers/archive/docs/a.txt")));

			// After the rename, a names lib1/papers/a.txt, so deleting it removes that file and
			// its row.
			Assert.True(Filelib.DeleteFile(a, ref error));
			Assert.False(File.Exists(Disk("lib1/papers/a.txt")));
			Assert.Equal(0, Filelib.FindFile("lib1/papers/a.txt"));
			// The whole papers tree goes; the count of 2 left is the root row lib1/ and c.txt.
			Assert.True(Filelib.DeleteFolderRecursive(docs, ref error), error);
			Assert.False(Directory.Exists(Disk("lib1/papers")));
			Assert.Equal(0, Filelib.FindFile("lib1/papers/"));
			Assert.Equal(2, Db().LoadQuery("SELECT COUNT(*) FROM SkFiles WHERE fullName LIKE 'lib1/%'").Rows[0][0]);
		}
	
		[Fact]
		public void AddFolder_ImportsATreeFromDisk()
		{
			int root = Library("lib3");
			// The tree exists on disk only; AddFolder is what creates the rows.
			Directory.CreateDirectory(Disk("lib3/import/sub"));
			File.WriteAllText(Disk("lib3/import/x.txt"), "x");
			File.WriteAllText(Disk("lib3/import/sub/y.txt"), "yy");
			string error = "";
			// AddFolder walks the directory and adds a row for every folder and file, with the
			// same path layout that CreateFolder and AddFile produce.
			Assert.True(Filelib.AddFolder(root, "import", 7, ref error), error);
			int sub = Filelib.FindFile("lib3/import/sub/"), y = Filelib.FindFile("lib3/import/sub/y.txt");
			Assert.Equal(sub + "|y.txt|lib3/import/sub/|lib3/import/sub/y.txt", Row(y));
			Assert.Equal(2L, Filelib.GetFileSize(y));
			Assert.True(Filelib.FindFile("lib3/import/x.txt") > 0);
			// An empty directory still gets its own folder row.
			Directory.CreateDirectory(Disk("lib3/empty"));
			Assert.True(Filelib.AddFolder(root, "empty", 7, ref error));
			Assert.True(Filelib.FindFile("lib3/empty/") > 0);
			// Importing a folder that is already registered fails, and the message names its
			// fullName.
			Assert.False(Filelib.AddFolder(root, "import", 7, ref error));
			Assert.Equal("Directory lib3/import/ already exists in the library!", error);
		}

		[Theory]
		[InlineData("../../escape")]
		public void PathsOutsideTheRoot_AreRefused(string name)
		{
			int root = Library("lib2");
			string error = "";
			// A name with '..' segments is refused before anything is created, and the message is
			// prefixed with the library path.
			Assert.False(Filelib.CreateFolder(root, name, 7, ref error));
			Assert.Equal("lib2/" + name + ": invalid folder name", error);
			// A file named escape is present directly under FilesRoot before AddFile is tried, and
			// AddFile still returns 0 with the invalid-name message.
			File.WriteAllText(Path.Combine(Site.FilesRoot, "escape"), "x");
			Assert.Equal(0, Filelib.AddFile(root, name, 7, ref error));
			Assert.Equal("lib2/" + name + ": invalid file name", error);
			Assert.True(Filelib.CreateFolder(root, "inner", 7, ref error));
			// Renaming an existing folder to the same name is refused as well.
			Assert.False(Filelib.RenameFolder(Filelib.FindFile("lib2/inner/"), name, ref error));
			// Nothing appears one level above FilesRoot, and no SkFiles row has escape in its
			// name.
			Assert.False(Directory.Exists(Path.Combine(Site.FilesRoot, "../escape")));
			Assert.Equal(0, Db().LoadQuery("SELECT COUNT(*) FROM SkFiles WHERE [file] LIKE '%escape%'").Rows[0][0]);
		}

		[Fact]
		public void UnsetFilesRoot_Throws()
		{
			Core.Application["SiteConfig/filesroot"] = "";
			// Assert.Throws matches the exact type, so FilesRoot must throw a plain Exception with
			// this text when the setting is blank.
			Assert.Equal("FilesRoot not defined in web.config!", Assert.Throws<Exception>(() => Filelib.FilesRoot()).Message);
		}
	}
}
