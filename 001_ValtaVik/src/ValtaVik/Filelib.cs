/*
 * Keeps a file library in step on two sides: physical files and folders under the FilesRoot
 * setting, and rows in the SkFiles table that record each entry's parent, name, path and fullName.
 * Folder rows written here get a fullName ending in "/", and a child's fullName is its parent's
 * fullName plus its name, so lookups by FindFile and subtree renames depend on that prefix.
 * Changing operations act on disk first, then clear derived images and thumbnails, then change
 * rows, then drop the "filelib" query cache that the lookups read through. Recursive copy, move
 * and delete pass one Sql connection down the recursion, opened and closed by the public entry
 * point.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Xml;
using System.Web;

namespace ValtaVik
{
	public static class Filelib
	{
		/// <summary>
		/// Called with the SkFiles id of each file or folder after its disk delete succeeded and
		/// before its row is deleted.
		/// </summary>
		public delegate void ModuleFileDeleteCallback(int fileId);

		/// <summary>
		/// Read-only value holder; each property returns the matching constructor argument, and the
		/// constructor takes item before group.
		/// </summary>
		public class ModuleFileLink
		{
			private string module;
			private string group;
			private string item;
			private int siteId;
			private string itemDescription;
			private string itemUrl;
			private bool published;

			public ModuleFileLink(string module, string item, string group, int siteId, string itemDescription, string itemUrl, bool published)
			{
				this.module = module;
				this.item = item;
				this.group = group;
				this.siteId = siteId;
				this.itemDescription = itemDescription;
				this.itemUrl = itemUrl;
				this.published = published;
			}
			public string Module { get { return module; } }
			public string Item { get { return item; } }
			public string Group { get { return group; } }
			public int SileId { get { return siteId; } }
			public string ItemDescription { get { return itemDescription; } }
			public string ItemUrl { get { return itemUrl; } }
			public bool Published { get { return published; } }
		}

		/// <summary>
		/// Snapshot of one SkFiles row as built by GetFileData; nothing changes it after
		/// construction.
		/// </summary>
		public class FileData
		{
			private int id;
			private int libraryId;
			private int parentId;
			private string file;
			private string path;
			private string fullName;
			private bool isFolder;
			private int authorId;
			private long size;
			private DateTime dateUploaded;
			private DateTime dateModified;

			public FileData(int id, int libraryId, int parentId, string file, string path, string fullName, bool isFolder, int authorId, long size, DateTime dateUploaded, DateTime dateModified)
			{
				this.id = id;
				this.libraryId = libraryId;
				this.parentId = parentId;
				this.file = file;
				this.path = path;
				this.fullName = fullName;
				this.isFolder = isFolder;
				this.authorId = authorId;
				this.size = size;
				this.dateUploaded = dateUploaded;
				this.dateModified = dateModified;
			}

			public int Id { get { return id; } }
			public int LibraryId { get { return libraryId; } }
			public int ParentId { get { return parentId; } }
			public string File { get { return file; } }
			public string Path { get { return path; } }
			public string FullName { get { return fullName; } }
			public bool IsFolder { get { return isFolder; } }
			public int AuthorId { get { return authorId; } }
			public long Size { get { return size; } }
			public DateTime DateUploaded { get { return dateUploaded; } }
			public DateTime DateModified { get { return dateModified; } }
		}

		/// <summary>
		/// Reads the row through the "filelib" cache, so it reflects changes only after that
		/// category is dropped, which the writers in this class do after changing rows. Only the
		/// first row is read. A missing authorId becomes 0 through CheckNum, and missing dates
		/// become DateTime.MinValue.
		/// </summary>
		public static FileData GetFileData(int id)
		{
			DataTable oTable = Cache.LoadQuery("SELECT libraryId, parentId, [file], path, fullName, isFolder, authorId, size, dateUploaded, dateModified FROM SkFiles WHERE id=" + id, "filelib");
			if (oTable != null)
			{
				return new FileData(
					id,
					(int)oTable.Rows[0]["libraryId"],
					Common.CheckNum(oTable.Rows[0]["parentId"]),
					(string)oTable.Rows[0]["file"],
					(string)oTable.Rows[0]["path"],
					(string)oTable.Rows[0]["fullName"],
					(bool)oTable.Rows[0]["isFolder"],
					Common.CheckNum(oTable.Rows[0]["authorId"], 0),
					Common.CheckNum(oTable.Rows[0]["size"]),
					Common.SqlToDateTime(oTable.Rows[0]["dateUploaded"], DateTime.MinValue),
					Common.SqlToDateTime(oTable.Rows[0]["dateModified"], DateTime.MinValue));
			}
			// GetFile, IsFolder and GetFileSize turn this null into "", false and -1.
			return null;
		}

		/// <summary>
		/// Overload without callbacks; it still gets its own connection and cache drop through the
		/// overload below.
		/// </summary>
		public static bool DeleteFolderRecursive(int id, ref string error)
		{
			return DeleteFolderRecursive(id, null, ref error);
		}

		/// <summary>
		/// Used by Move to remove an emptied source folder on the caller's connection, without
		/// dropping the cache itself.
		/// </summary>
		private static bool DeleteFolderRecursive(Sql sql, int id, ref string error)
		{
			return DeleteFolderRecursive(sql, id, null, ref error);
		}

		/// <summary>
		/// Runs the recursion on one new connection, closes it, and drops the "filelib" cache
		/// whatever the result, since rows may already have been deleted before a failure.
		/// </summary>
		public static bool DeleteFolderRecursive(int id, List<ModuleFileDeleteCallback> deleteCallbacks, ref string error)
		{
			bool result = true;
			Sql sql = new Sql();
			result = DeleteFolderRecursive(sql, id, deleteCallbacks, ref error);
			sql.Close();
			Cache.DropSqlCacheCategory("filelib");
			return result;
		}

		/// <summary>
		/// Depth-first delete: subfolders first, then this folder's files, then its directory,
		/// because a non-recursive Directory.Delete throws on a non-empty directory. A row is
		/// deleted only after its disk delete succeeded, so after a failure the remaining rows
		/// still match what is on disk. The first failure returns false with error set; deletions
		/// done before it are not undone.
		/// </summary>
		private static bool DeleteFolderRecursive(Sql sql, int id, List<ModuleFileDeleteCallback> deleteCallbacks, ref string error)
		{
			DataTable oTable = sql.LoadQuery("SELECT id, fullName FROM SkFiles WHERE isFolder=1 AND id=" + id);
			if (oTable != null)
			{
				// The id read back equals the id argument; children are matched on parentId.
				DataTable oTable2 = sql.LoadQuery("SELECT id, fullName FROM SkFiles WHERE isFolder=1 AND parentId=" + (int)oTable.Rows[0]["id"]);

				if (oTable2 != null)
				{
					// A false from any subfolder returns at once, leaving this folder's files and
					// directory untouched.
					for (int i = 0; i <= oTable2.Rows.Count - 1; i++)
						if (!DeleteFolderRecursive(sql, (int)oTable2.Rows[i]["id"], deleteCallbacks, ref error))
							return false;
				}

				string query;
				bool dirDeleted;
				DataTable oTable3 = sql.LoadQuery("SELECT id, fullName FROM SkFiles WHERE isFolder=0 AND parentId=" + (int)oTable.Rows[0]["id"]);
				if (oTable3 != null)
				{
					for (int i = 0; i <= oTable3.Rows.Count - 1; i++)
					{
						try
						{
							// FilesRoot ends with a backslash and fullName uses "/", so
							// FixFolderName makes one Windows path, e.g. "D:\files\" +
							// "docs/a.pdf" becomes "D:\files\docs\a.pdf".
							File.Delete(FixFolderName(FilesRoot() + oTable3.Rows[i]["fullName"]));
							dirDeleted = true;
						}
						catch (Exception e)
						{
							// Error text is the library-relative name plus the exception message
							// with CR LF removed, so it stays on one line.
							error = oTable3.Rows[i]["fullName"] + ": " + e.Message;
							error = error.Replace("\r\n", "");
							dirDeleted = false;
						}
						// Derived images are removed before the dirDeleted check, so they go even
						// when the file delete failed.
						RemoveFrontendVariations((string)oTable3.Rows[i]["fullName"]);
						RemoveThumbnails((string)oTable3.Rows[i]["fullName"]);
						// A failed file delete keeps its row and stops the walk, so this folder's
						// directory is not attempted.
						if (dirDeleted)
						{
							if (deleteCallbacks != null)
								for (int j = 0; j <= deleteCallbacks.Count - 1; j++)
									deleteCallbacks[j]((int)oTable3.Rows[i]["id"]);

							query = "DELETE FROM SkFiles WHERE id=" + ((int)oTable3.Rows[i]["id"]);
							try
							{
								sql.ExecuteQuery(query, false);
							}
							catch (Exception e)
							{
								error = e.Message;
								return false;
							}
						}
						else
						{
							return false;
						}
					}
				}
				try
				{
					// Throws when entries not recorded in SkFiles remain in the directory; the
					// folder row then stays and false is returned.
					Directory.Delete(FixFolderName(FilesRoot() + (string)oTable.Rows[0]["fullName"]));
					
					dirDeleted = true;
				}
				catch (Exception e)
				{
					error = (string)oTable.Rows[0]["fullName"] + ": " + e.Message;
					error = error.Replace("\r\n", "");
					dirDeleted = false;
				}
				if (dirDeleted)
				{
					// Callbacks get the folder's own id too, after its directory is gone.
					if (deleteCallbacks != null)
						for (int i = 0; i <= deleteCallbacks.Count - 1; i++)
							deleteCallbacks[i](id);

					query = "DELETE FROM SkFiles WHERE id=" + id;
					try
					{
						sql.ExecuteQuery(query, false);
					}
					catch (Exception e)
					{
						error = e.Message;
						return false;
					}
					return true;
				}
				else return false;		
			}
			else
			{
				// Also reached when id names a file, because the query only matches isFolder=1.
				error = "Internal error! File with id " + id + " not found";
				return false;
			}
		}

		public static bool DeleteFile(int id, ref string error)
		{
			return DeleteFile(id, null, ref error);
		}

		/// <summary>
		/// Deletes the disk file, then derived images, then calls the callbacks, then deletes the
		/// row. Returns false with nothing changed when id is not a file row or the disk delete
		/// throws. File.Delete does not throw when only the file itself is missing, so a row whose
		/// file is already gone is still removed.
		/// </summary>
		public static bool DeleteFile(int id, List<ModuleFileDeleteCallback> deleteCallbacks, ref string error)
		{
			Sql sql = new Sql();
			DataTable oTable = sql.LoadQuery("SELECT id, fullName FROM SkFiles WHERE isFolder=0 AND id=" + id);
			if (oTable != null)
			{
				// Cleared so callers see "" after success.
				error = "";
				try
				{
					File.Delete(FixFolderName(FilesRoot() + (string)oTable.Rows[0]["fullName"]));
				}
				catch (Exception e)
				{
					error = (string)oTable.Rows[0]["fullName"] + ": " + e.Message;
					error = error.Replace("\r\n", "");
					sql.Close();
					return false;
				}

				RemoveFrontendVariations((string)oTable.Rows[0]["fullName"]);
				RemoveThumbnails((string)oTable.Rows[0]["fullName"]);
				
				if (deleteCallbacks != null)
					for (int i = 0; i <= deleteCallbacks.Count - 1; i++)
						deleteCallbacks[i](id);

				try
				{
					sql.ExecuteQuery("DELETE FROM SkFiles WHERE id=" + id);
				}
				catch (Exception e)
				{
					error = e.Message;
					return false;
				}
				// The cache is dropped only after the row delete succeeded.
				Cache.DropSqlCacheCategory("filelib");
				
				return true;
			}
			sql.Close();
			return false;
		}

		/// <summary>
		/// Swaps "/" for "\" and collapses doubled backslashes, e.g. "C:\root\\a//b" becomes
		/// "C:\root\a\b". When the path starts with two backslashes nothing is collapsed, so a UNC
		/// prefix survives along with any later doubles; paths shorter than two characters only get
		/// the slash swap.
		/// </summary>
		public static string FixFolderName(string path)
		{
			path = path.Replace('/', '\\');

			if (path.Length >= 2)
				if (path.Substring(0, 2) != "\\\\")
					while (path.Contains("\\\\"))
						path = path.Replace("\\\\", "\\");

			return path;
		}

		/// <summary>
		/// Path.GetFullPath applies ".." segments before the prefix test, and the comparison
		/// ignores case as Windows paths do; e.g. root "D:\files\" and "D:\files\docs\..\..\x"
		/// resolves to "D:\x" and gives false. Any exception, such as invalid characters or an
		/// unset FilesRoot, also gives false, so callers report an invalid name instead of
		/// throwing.
		/// </summary>
		private static bool IsWithinFilesRoot(string path)
		{
			try
			{
				string root = Path.GetFullPath(FixFolderName(FilesRoot()));
				string full = Path.GetFullPath(FixFolderName(path));
				return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Rejects empty names, names containing any of \ / : * ? &lt; &gt; |, and names starting
		/// with a dot; e.g. "report.pdf" passes, ".hidden" and "a/b" fail.
		/// </summary>
		public static bool ValidateFileName(string fileName)
		{
			string chrs = "\\/:*?<>|";
			if (fileName != "")
			{
				for (int i = 0; chrs.Length - 1 >= i; i++)
					if (fileName.IndexOf(chrs[i]) >= 0) return false;

				if (fileName.Substring(0, 1) == ".") return false;

				return true;
			}
			return false;
		}

		/// <summary>
		/// Moves one file into folder newPathId under newFileName and rewrites its row's [file],
		/// path, parentId and fullName. newPathId may be the file's current folder, which renames
		/// it in place. Uses the caller's connection without closing it. When either row is missing
		/// it returns false without setting error.
		/// </summary>
		public static bool MoveFile(Sql sql, int id, int newPathId, string newFileName, bool breakIfExists, ref string error)
		{
			DataTable oTable = sql.LoadQuery("SELECT fullName FROM SkFiles WHERE id=" + newPathId + " AND isFolder=1");
			if (oTable != null)
			{
				DataTable oTable2 = sql.LoadQuery("SELECT [file], fullName FROM SkFiles WHERE id=" + id);
				if (oTable2 != null)
				{
					// path2 is the source and path1 the target; a name whose ".." segments resolve
					// outside FilesRoot is refused before any disk change.
					string path2 = FilesRoot() + (string)oTable2.Rows[0]["fullName"];
					string path1 = FilesRoot() + (string)oTable.Rows[0]["fullName"] + newFileName;
					if (!IsWithinFilesRoot(path1) || !IsWithinFilesRoot(path2))
					{
						error = (string)oTable.Rows[0]["fullName"] + newFileName + ": invalid file name";
						return false;
					}
					error = "";
					// File.Move throws when the target exists. Unless breakIfExists is set, an
					// existing target is deleted first; with it set, it is refused. A failed delete
					// is ignored and then surfaces as a Move error.
					if (!breakIfExists && !string.Equals(FixFolderName(path1), FixFolderName(path2), StringComparison.OrdinalIgnoreCase))
					{
						if (File.Exists(FixFolderName(path1)))
						{
							try
							{
								File.Delete(FixFolderName(path1));
							}
							catch { }
						}
					}
					else if (File.Exists(FixFolderName(path1)))
					{
						error = "File already exists.";
						return false;
					}

					try
					{
						File.Move(FixFolderName(path2), FixFolderName(path1));
					}
					catch (Exception e)
					{
						error = (string)oTable.Rows[0]["fullName"] + newFileName + ": " + e.Message;
						error = error.Replace("\r\n", "");
						return false;
					}

					// The target must also exist after the move.
					if (!File.Exists(FixFolderName(path1))) return false;

					// Derived images are cleared for both the old and the new name, since either
					// may be stale now.
					RemoveFrontendVariations((string)oTable2.Rows[0]["fullName"]);
					RemoveThumbnails((string)oTable2.Rows[0]["fullName"]);
					RemoveFrontendVariations((string)oTable.Rows[0]["fullName"] + newFileName);
					RemoveThumbnails((string)oTable.Rows[0]["fullName"] + newFileName);

					// The target folder's fullName already ends with "/", so e.g. "docs/" +
					// "a.pdf" gives path "docs/" and fullName "docs/a.pdf".
					sql.ExecuteQuery("UPDATE SkFiles SET [file]=N'" + Common.StringToSql(newFileName) +
						"', path=N'" + Common.StringToSql((string)oTable.Rows[0]["fullName"]) + "', parentId=" + newPathId +
						", fullName=+ N'" + Common.StringToSql((string)oTable.Rows[0]["fullName"] + newFileName) + "' WHERE id=" + id, false);
					Cache.DropSqlCacheCategory("filelib");

					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Copies a file or folder into newPathId under its current name. A file goes to CopyFile,
		/// which replaces an existing target. A folder is created, or reused when it exists since
		/// CreateFolder is called without breakIfExists, then each child row is copied into it;
		/// files and subfolders are found by parentId alone and handled in one loop.
		/// </summary>
		private static bool Copy(Sql sql, int id, int newPathId, ref string error)
		{
			bool result = true;
			DataTable oTable = sql.LoadQuery("SELECT [file], [fullName], isFolder, authorId FROM SkFiles WHERE id=" + id);
			if (oTable != null)
			{
				bool isFolder = (bool)oTable.Rows[0]["isFolder"];
				string f = (string)oTable.Rows[0]["file"];
				string fullName = (string)oTable.Rows[0]["fullName"];
				int authorId = Common.CheckNum(oTable.Rows[0]["authorId"], 0);
				if (!isFolder)
				{
					result = CopyFile(sql, id, newPathId, f, false, ref error);
					return result;
				}
				else
				{
					if (CreateFolder(newPathId, f, authorId, false, ref error))
					{
						DataTable oTable2 = sql.LoadQuery("SELECT id FROM SkFiles WHERE parentId=" + id);
						if (oTable2 != null)
						{
							// The new folder's id is found by its fullName, the target's fullName
							// plus the name plus "/"; when no row matches, the children are
							// skipped and true is returned.
							int parentId = Filelib.FindFile(Filelib.GetFile(newPathId) + f + "/");
							if (parentId > 0)
							{
								for (int i = 0; i <= oTable2.Rows.Count - 1; i++)
								{
									if (!Copy(sql, (int)oTable2.Rows[i]["id"], parentId, ref error))
										return false;
								}
							}
						}
						return true;
					}
					else return false;
				}
			}
			else
			{
				error = "Internal error, file id " + id + " not found";
				return false;
			}
		}

		/// <summary>
		/// Runs the recursion on one connection; the cache is dropped by CopyFile and CreateFolder
		/// when they insert rows.
		/// </summary>
		public static bool Copy(int id, int newPathId, ref string error)
		{
			Sql sql = new Sql();
			bool result = Copy(sql, id, newPathId, ref error);
			sql.Close();
			return result;
		}

		/// <summary>
		/// A file is moved with MoveFile, replacing an existing target. A folder is moved by
		/// creating or reusing a same-named folder under newPathId, moving its subfolders and then
		/// its files into it, and then deleting the source with DeleteFolderRecursive. That delete
		/// removes on disk and in SkFiles whatever is still below the source, so it runs only after
		/// every child move returned true.
		/// </summary>
		private static bool Move(Sql sql, int id, int newPathId, ref string error)
		{
			bool result = true;
			DataTable oTable = sql.LoadQuery("SELECT [file], [fullName], isFolder, authorId FROM SkFiles WHERE id=" + id);
			if (oTable != null)
			{
				bool isFolder = (bool)oTable.Rows[0]["isFolder"];
				string f = (string)oTable.Rows[0]["file"];
				string fullName = (string)oTable.Rows[0]["fullName"];
				int authorId = Common.CheckNum(oTable.Rows[0]["authorId"], 0);
				if (!isFolder)
				{
					result = MoveFile(sql, id, newPathId, f, false, ref error);
					return result;
				}
				else
				{
					if (CreateFolder(newPathId, f, authorId, false, ref error))
					{
						int parentId = Filelib.FindFile(Filelib.GetFile(newPathId) + f + "/");
						if (parentId > 0)
						{
							// Each recursive folder Move deletes its own source before returning,
							// so the final delete below only has this folder's own entries left
							// from the moved children.
							DataTable oTable2 = sql.LoadQuery("SELECT id FROM SkFiles WHERE parentId=" + id + " AND isFolder=1");

							if (oTable2 != null)
								for (int i = 0; i <= oTable2.Rows.Count - 1; i++)
									if (!Move(sql, (int)oTable2.Rows[i]["id"], parentId, ref error))
										return false;

							// Move files

							DataTable oTable3 = sql.LoadQuery("SELECT id FROM SkFiles WHERE parentId=" + id + " AND isFolder=0");

							if (oTable3 != null)
							{
								for (int i = 0; i <= oTable3.Rows.Count - 1; i++)
								{
									if (!Move(sql, (int)oTable3.Rows[i]["id"], parentId, ref error))
										return false;
								}
							}

						}

						// The source's rows are gone, so cached lookups of them are dropped.
						if (DeleteFolderRecursive(sql, id, ref error))
						{
							Cache.DropSqlCacheCategory("filelib");
							return true;
						}
						else return false;
					}
					else return false;
				}
			}
			else
			{
				error = "Internal error, file id " + id + " not found";
				return false;
			}
		}

		/// <summary>
		/// One connection serves the whole recursion and is closed once it finishes.
		/// </summary>
		public static bool Move(int id, int newPathId, ref string error)
		{
			Sql sql = new Sql();
			bool result = Move(sql, id, newPathId, ref error);
			sql.Close();
			return result;
		}

		/// <summary>
		/// Copies one file into folder newPathId under newFileName and adds a row cloned from the
		/// source, with parentId, [file], path and fullName replaced. With breaksIfExists set, an existing
		/// target is an error. Otherwise the target is deleted first, because File.Copy is called
		/// without overwrite.
		/// </summary>
		public static bool CopyFile(Sql sql, int id, int newPathId, string newFileName, bool breaksIfExists, ref string error)
		{
			DataTable oTable = sql.LoadQuery("SELECT fullName FROM SkFiles WHERE id=" + newPathId + " AND isFolder=1");
			if (oTable != null)
			{
				DataTable oTable2 = sql.LoadQuery("SELECT libraryId, parentId, [file], path, fullName, isFolder, authorId, size, dateUploaded, dateModified FROM SkFiles WHERE id=" + id);
				if (oTable2 != null)
				{
					// As in MoveFile, path2 is the source and path1 the target.
					string path2 = FilesRoot() + (string)oTable2.Rows[0]["fullName"];
					string path1 = FilesRoot() + (string)oTable.Rows[0]["fullName"] + newFileName;

					if (!IsWithinFilesRoot(path1) || !IsWithinFilesRoot(path2))
					{
						error = (string)oTable.Rows[0]["fullName"] + newFileName + ": invalid file name";
						return false;
					}

					if (breaksIfExists)
					{
						if (File.Exists(path1))
						{
							error = "File already exists.";
							return false;
						}
					}
					else
					{
						try
						{
							File.Delete(path1);
						}
						catch { }
					}


					error = "";
					try
					{
						// A thrown copy only records error; the File.Exists check next decides the
						// result, so a missing target returns false with this message.
						File.Copy(FixFolderName(path2), FixFolderName(path1), false);
					}
					catch (Exception e)
					{
						error = (string)oTable.Rows[0]["fullName"] + newFileName + ": " + e.Message;
						error = error.Replace("\r\n", "");
					}
					if (!File.Exists(FixFolderName(path1))) return false;
					// The source row's table is edited in place and reused for the insert,
					// carrying libraryId, isFolder, authorId, size and dates over; "id" is left
					// out of the built insert.
					oTable2.Rows[0]["parentId"] = newPathId;
					oTable2.Rows[0]["file"] = newFileName;
					oTable2.Rows[0]["path"] = (string)oTable.Rows[0]["fullName"];
					oTable2.Rows[0]["fullName"] = (string)oTable.Rows[0]["fullName"] + newFileName;
					// A row is inserted only when none has this fullName yet, so copying onto an
					// existing file keeps its current row.
					if (FindFile((string)oTable2.Rows[0]["fullName"]) == 0)
					{
						string query = Common.SqlBuildInsertQuery(oTable2, new string[] { "id" });
						sql.ExecuteQuery("INSERT INTO SkFiles " + query, false);
						Cache.DropSqlCacheCategory("filelib");
					}
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Overload for callers that do not need the error text.
		/// </summary>
		public static bool RenameFolder(int id, string folderName)
		{

			string error = "";
			return RenameFolder(id, folderName, ref error);
		}


		/// <summary>
		/// Sets the folder's row to the new name and fullName, and the path and fullName of every
		/// row below it, then drops the "filelib" cache so cached lookups see the change.
		/// </summary>
		public static bool RenameFolder(int id, string folderName, ref string error)
		{
			Sql sql = new Sql();

			DataTable oTable = sql.LoadQuery("SELECT [file], path, fullName FROM SkFiles WHERE id=" + id + " AND isFolder=1");

			if (oTable != null)
			{
				// The new path keeps the parent part and replaces the last segment, e.g. path
				// "docs/" and fullName "docs/old/" with folderName "new" move "docs/old/" to
				// "docs/new". Directory.Move throws when the target exists.
				string path2 = FilesRoot() + (string)oTable.Rows[0]["fullName"];
				string path1 = FilesRoot() + (string)oTable.Rows[0]["path"] + folderName;
				if (!IsWithinFilesRoot(path1) || !IsWithinFilesRoot(path2))
				{
					error = (string)oTable.Rows[0]["path"] + folderName + ": invalid folder name";
					sql.Close();
					return false;
				}
				error = "";
				try
				{
					Directory.Move(FixFolderName(path2), FixFolderName(path1));
				}
				catch (Exception e)
				{
					error = (string)oTable.Rows[0]["path"] + folderName + ": " + e.Message;
					error = error.Replace("\r\n", "");
					sql.Close();
					return false;
				}

				// The new directory must also exist after the move.
				if (!Directory.Exists(path1)) return false;

				// The trailing "/" is added back, e.g. "docs/" + "new" + "/" gives "docs/new/".
				string updateQuery =
					"UPDATE SkFiles SET [file]=N'" + Common.StringToSql(folderName) +
					"', fullName=N'" + Common.StringToSql((string)oTable.Rows[0]["path"] + folderName) + "/' WHERE id=" + id;

				sql.ExecuteQuery(updateQuery);

				// Rows below the folder start their path and fullName with its old fullName.
				using (SqlConnection connection = new SqlConnection(Common.GetSetting("ConnectionString")))
				using (SqlCommand command = new SqlCommand("UPDATE SkFiles SET path=@new+SUBSTRING(path, LEN(@old)+1, 900), fullName=@new+SUBSTRING(fullName, LEN(@old)+1, 900) WHERE SUBSTRING(fullName, 1, LEN(@old))=@old AND id<>@id", connection))
				{
					// Example: @old "docs/old/" (LEN 9) and @new "docs/new/"; a row with fullName
					// "docs/old/a/b.pdf" keeps SUBSTRING from position 10, "a/b.pdf", and becomes
					// "docs/new/a/b.pdf", and its path "docs/old/a/" becomes "docs/new/a/". The
					// id<>@id clause skips the folder's own row, already set above. The 900 caps
					// the length of the kept tail.
					command.Parameters.AddWithValue("@old", (string)oTable.Rows[0]["fullName"]);
					command.Parameters.AddWithValue("@new", (string)oTable.Rows[0]["path"] + folderName + "/");
					command.Parameters.AddWithValue("@id", id);
					connection.Open();
					command.ExecuteNonQuery();
				}

				// Clear the cache

				Cache.DropSqlCacheCategory("filelib");

				return true;
			}
			else
			{
				sql.Close();
				return false;
			}
		}

		/// <summary>
		/// Appends a backslash when missing, e.g. "D:\files" becomes "D:\files\", so
		/// library-relative names can be appended directly. An unset or empty setting throws, which
		/// IsWithinFilesRoot turns into false.
		/// </summary>
		public static string FilesRoot()
		{
			string s = Common.GetSetting("FilesRoot");
			if (s != null && s.Length > 0)
			{
				if (s.Substring(s.Length - 1, 1) != "\\") s += "\\";
				return s;
			}
			else throw new Exception("FilesRoot not defined in web.config!");
		}

		/// <summary>
		/// Returns the full library-relative name, e.g. "docs/a.pdf".
		/// </summary>
		public static string GetFile(int id)
		{
			return GetFile(id, true);
		}

		/// <summary>
		/// Exact fullName match through the cache; 0 means no match, and callers treat it as
		/// absent. Folder lookups must include the trailing "/".
		/// </summary>
		public static int FindFile(string file)
		{
			DataTable oTable = Cache.LoadQuery("SELECT id FROM SkFiles WHERE fullName=N'" + Common.StringToSql(file) + "'", "filelib");
			if (oTable != null)
			{
				return (int)oTable.Rows[0]["id"];
			}
			return 0;
		}

		public static bool IsFolder(int id)
		{
			FileData fileData = GetFileData(id);
			if (fileData != null)
				return fileData.IsFolder;
			return false;
		}

		/// <summary>
		/// completePath picks fullName, e.g. "docs/a.pdf", over the bare name "a.pdf"; an unknown
		/// id gives "".
		/// </summary>
		public static string GetFile(int id, bool completePath)
		{
			FileData fileData = GetFileData(id);
			if (fileData != null)
				if (completePath)
					return fileData.FullName;
				else
					return fileData.File;
			return "";
		}

		/// <summary>
		/// -1 marks an unknown id, distinct from an empty file's size of 0.
		/// </summary>
		public static long GetFileSize(int id)
		{
			FileData fileData = GetFileData(id);
			if (fileData != null)
				return fileData.Size;
			return -1;
		}

		/// <summary>
		/// Passes breakIfExists true, so any exception from creating the directory is reported as
		/// an error.
		/// </summary>
		public static bool CreateFolder(int parentId, string name, int authorId, ref string error)
		{
			return CreateFolder(parentId, name, authorId, true, ref error);
		}

		/// <summary>
		/// An unknown parent name gives id 0, whose folder lookup then decides the result.
		/// </summary>
		public static bool CreateFolder(string parentFolder, string name, int authorId, bool breakIfExists, ref string error)
		{
			return CreateFolder(FindFile(parentFolder), name, authorId, breakIfExists, ref error);
		}

		/// <summary>
		/// Creates the directory under the parent's fullName and inserts a folder row only when no
		/// row has that fullName, so calling it again for an existing folder returns true without a
		/// second row. With breakIfExists false, an exception from Directory.CreateDirectory is
		/// ignored and the result rests on Directory.Exists afterwards. Copy and Move rely on this
		/// reuse.
		/// </summary>
		public static bool CreateFolder(int parentId, string name, int authorId, bool breakIfExists, ref string error)
		{
			DataTable oTable = Cache.LoadQuery("SELECT libraryId, fullName FROM SkFiles WHERE id=" + parentId + " AND isFolder=1", "filelib");
			if (oTable != null)
			{
				string path = FilesRoot() + (string)oTable.Rows[0]["fullName"] + name;
				if (!IsWithinFilesRoot(path))
				{
					error = (string)oTable.Rows[0]["fullName"] + name + ": invalid folder name";
					return false;
				}
				error = "";
				try
				{
					Directory.CreateDirectory(FixFolderName(path));
				}
				catch (Exception e)
				{
					if (breakIfExists)
					{
						error = (string)oTable.Rows[0]["fullName"] + name + ": " + e.Message;
						error = error.Replace("\r\n", "");
						return false;
					}
				}

				if (Directory.Exists(path))
				{

					// GetFile(parentId) returns the parent's fullName, so this is the fullName the
					// insert writes, e.g. "docs/" + "new" + "/".
					if (FindFile(GetFile(parentId) + name + "/") == 0)
					{
						string query = "INSERT INTO SkFiles (libraryId, parentId, [file], path, fullName, isFolder, authorId) VALUES (" +
								(int)oTable.Rows[0]["libraryId"] + ", " + parentId + ", N'" + Common.StringToSql(name) +
								"', N'" + Common.StringToSql((string)oTable.Rows[0]["fullName"]) + "', N'" + Common.StringToSql((string)oTable.Rows[0]["fullName"] + name + "/") + "', 1, " + Common.IntToSql(authorId, 0) + ")";

						Sql sql = new Sql();
						sql.ExecuteQuery(query);

						// Clear the cache

						Cache.DropSqlCacheCategory("filelib");
					}
					return true;
				}
				else return false;
			}
			else
			{
				error = "Parent folder " + parentId + " is not a folder.";
				return false;
			}
		}

		/// <summary>
		/// Finds the frontend folder: the FrontendFolder setting when set, else a sibling
		/// "frontend" when the physical root contains "backend" (e.g. "D:\site\backend\" gives
		/// "D:\site\frontend"), else the physical root itself. DirectoryInfo does not need the
		/// directory to exist; FullName only resolves the "..".
		/// </summary>
		public static void RemoveFrontendVariations(string file)
		{
			string frontendFolder = Common.GetSetting("FrontendFolder");
			if (frontendFolder == null || frontendFolder == "")
			{
				string physicalRoot = Common.PhysicalRootPath();
				if (physicalRoot.Contains("backend"))
				{
					DirectoryInfo di = new DirectoryInfo(FixFolderName(physicalRoot+@"..\frontend"));
					if (di != null) {
						frontendFolder = di.FullName;
					}
				}
				else
				{
					frontendFolder = physicalRoot;
				}
			}
			if (frontendFolder != "") RemoveFrontendVariations(file, frontendFolder);
		}

		/// <summary>
		/// Reads imagelib\variations.xml under the frontend folder; a missing file or an absent
		/// Imagelib/Variations tag ends quietly. For each variation record with a folder attribute,
		/// the file's copy is deleted from that folder, or from each of its subdirectories when
		/// paramsinfolder is true. The file is a library-relative name, so copies are sought at the
		/// same relative path. File-system errors are swallowed so cleanup does not stop the
		/// caller's operation.
		/// </summary>
		public static void RemoveFrontendVariations(string file, string frontendFolder)
		{
			string imglibFolder = FixFolderName(frontendFolder + @"\imagelib");
			string variations = "";
			try
			{
				variations = File.ReadAllText(imglibFolder + @"\variations.xml");
			}
			catch { }
			if (variations != "")
			{
				Xml xml = new Xml(variations);
				string strVariations = "";

				try
				{
					strVariations = xml.GetTagValue("Imagelib/Variations");
				}
				catch { }

				if (strVariations != "")
				{
					List<XmlRecord> records=xml.BreakXml1Level(strVariations);
					if (records != null)
					{
						for (int i = 0; i <= records.Count - 1; i++)
						{
							bool infolder=Common.VerifyTrue(records[i].Attributes["paramsinfolder"]);
							string folder=Common.CheckStr(records[i].Attributes["folder"]);
							if (folder != "")
							{
								folder =FixFolderName( imglibFolder +@"\" + folder);
								if (infolder)
								{
									string[] dirs = null;
									try
									{
										dirs = Directory.GetDirectories(folder);
									}
									catch { }
									if (dirs != null && dirs.Length>0)
									{
										for (int i2 = 0; i2<=dirs.Length-1;i2++)
										{
											try
											{ 
												// Example: subdirectory "...\imagelib\small\100" and
												// file "docs/a.jpg" give
												// "...\imagelib\small\100\docs\a.jpg".
												File.Delete(FixFolderName(dirs[i2]+@"\"+file));
											} catch {}
										}
									}
								}
								else
								{
									if (File.Exists(FixFolderName(folder + @"\" + file)))
									{
										try
										{
											File.Delete(FixFolderName(folder + @"\" + file));
										}
										catch { }
									}
								}
								
							}
							
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes the file's copy at the same relative path in each immediate subdirectory of
		/// FilesRoot\thumbs; FilesRoot already ends with "\", and FixFolderName collapses the
		/// doubled separator. A missing thumbs folder or file is ignored.
		/// </summary>
		public static void RemoveThumbnails(string file)
		{
			string[] dirs = null;
			try
			{
				dirs = Directory.GetDirectories(FixFolderName(FilesRoot() + @"\thumbs"));
			}
			catch { }
			if (dirs != null && dirs.Length>0)
			{
				for (int i = 0; i<=dirs.Length-1; i++)
				{
					try
					{ 
						File.Delete(FixFolderName(FixFolderName(dirs[i]+@"\"+file)));
					} catch {}
				}
			}
		}

		/// <summary>
		/// Resolves the parent by fullName and returns 0 with error set when it is not found.
		/// </summary>
		public static int AddFile(string parentFolder, string name, int authorId, ref string error)
		{
			int parentFolderId = FindFile(parentFolder);
			if (!(parentFolderId > 0))
			{
				error = "Can't find parent folder " + parentFolder;
				return 0;
			}
			else return AddFile(FindFile(parentFolder), name, authorId, ref error);
		}

		/// <summary>
		/// Registers a file already on disk under the parent folder. Size and last write time come
		/// from FileInfo, whose Length throws for a missing file; the row's dateUploaded is the
		/// database's getdate() and the last write time goes into dateModified. Returns the new id
		/// from sql.LastId, or 0 with error set when the parent is unknown, the name resolves
		/// outside FilesRoot or the file cannot be read.
		/// </summary>
		public static int AddFile(int parentId, string name, int authorId, ref string error)
		{
			DataTable oTable = Cache.LoadQuery("SELECT libraryId, fullName FROM SkFiles WHERE id=" + parentId + " AND isFolder=1", "filelib");
			if (oTable != null)
			{
				int libraryId = (int)oTable.Rows[0]["libraryId"];
				string path = (string)oTable.Rows[0]["fullName"];
				string fullName = path + name;

				if (!IsWithinFilesRoot(FilesRoot() + fullName))
				{
					error = fullName + ": invalid file name";
					return 0;
				}

				error = "";

				long fileSize = 0;
				DateTime dateUploaded=DateTime.Today;

				try
				{
					FileInfo fi = new FileInfo(FixFolderName(FilesRoot() + fullName));
					fileSize = fi.Length;
					dateUploaded = fi.LastWriteTime;
				}
				catch
				{
					error = "Can't access file " + FixFolderName(FilesRoot() + fullName);
					return 0;
				}
				
				Sql sql = new Sql();
				sql.ExecuteQuery(
					"INSERT INTO SkFiles (libraryId, parentId, [file], path, fullName, isFolder, authorId, size, dateUploaded, dateModified) VALUES (" +
					libraryId + ", " + parentId + ", N'" + Common.StringToSql(name) + "', N'" + Common.StringToSql(path) + "', N'" + Common.StringToSql(fullName) + "', 0, " + Common.IntToSql(authorId, 0) + ", " + fileSize + ", getdate(), " + Common.DateToSql(dateUploaded) + ");");
				Cache.DropSqlCacheCategory("filelib");
				return sql.LastId;
			}
			else
			{
				error = "Parent folder " + parentId + " not found.";
				return 0;
			}
		}

		/// <summary>
		/// Registers an existing directory and everything below it: inserts its folder row,
		/// refusing one whose fullName is already present, then calls itself for each subdirectory
		/// and AddFile for each file, with the new row id as parent. The first failing child
		/// returns false with error set; rows inserted so far stay. The name gets a trailing "/",
		/// so "pics" under "docs/" is looked up as "docs/pics/".
		/// </summary>
		public static bool AddFolder(int parentId, string folder, int authorId, ref string error)
		{
			DataTable oTable = Cache.LoadQuery("SELECT libraryId, fullName FROM SkFiles WHERE id=" + parentId + " AND isFolder=1", "filelib");
			if (oTable != null)
			{
				if (!folder.EndsWith("/")) folder += "/";
				int libraryId = (int)oTable.Rows[0]["libraryId"];
				string path = (string)oTable.Rows[0]["fullName"];
				if (!IsWithinFilesRoot(FilesRoot() + path + folder))
				{
					error = "Directory " + path + folder + " is not a valid folder name!";
					return false;
				}
				// DirectoryInfo.Name ignores the trailing separator, so di.Name is the bare folder
				// name written to [file] and used in the stored fullName.
				DirectoryInfo di = new DirectoryInfo(FixFolderName(FilesRoot() + path + folder));
				if (FindFile(path + folder)>0)
				{
					error = "Directory " + path + folder + " already exists in the library!";
					return false;
				}
				else
				{
					Sql sql = new Sql();
					sql.ExecuteQuery(
						"INSERT INTO SkFiles (libraryId, parentId, [file], path, fullName, isFolder, authorId, size, dateUploaded, dateModified) VALUES (" +
						libraryId + ", " + parentId + ", N'" + Common.StringToSql(di.Name) + "', N'" + Common.StringToSql(path) + "', N'" + Common.StringToSql(path + di.Name) + "/', 1, " + Common.IntToSql(authorId, 0) + ", NULL, getdate(), " + Common.DateToSql(di.LastWriteTime) + ");");
					// A LastId of 0 or less is taken as a failed insert; children are only added
					// after a successful one.
					int newParentId = sql.LastId;
					Cache.DropSqlCacheCategory("filelib");
					if (newParentId <= 0)
					{
						error = "Directory " + path + folder + " failed to insert into database.!";
						return false;
					}

					string physical=FilesRoot()+ "\\" + path + folder;
					string[] dirs = Directory.GetDirectories(physical);
					bool ok = true;
					if (dirs != null && dirs.Length > 0)
					{
						for (int i = 0; i < dirs.Length; i++)
						{
							di = new DirectoryInfo(dirs[i]);
							// Each subdirectory is added by bare name, so its fullName becomes
							// this folder's fullName plus that name and "/".
							if (!AddFolder(newParentId, di.Name, authorId, ref error)) return false;
						}
					}

					string[] files = Directory.GetFiles(physical);
					for (int i = 0; i < files.Length; i++)
					{
						FileInfo fi = new FileInfo(files[i]);
						if (AddFile(newParentId, fi.Name, authorId, ref error) <= 0) return false;
					}
					return ok;
				}

			}
			else
			{
				error = "Directory ID " + parentId + " does not exist!!";
				return false;
			}
		}

		/// <summary>
		/// Drops the cached "filelib" queries with the flag false; the overload below lets callers
		/// choose it.
		/// </summary>
		public static void DropCache()
		{
			Cache.DropSqlCacheCategory("filelib", false);
		}

		public static void DropCache(bool updateInDatabase)
		{
			Cache.DropSqlCacheCategory("filelib", updateInDatabase);
		}
	}
}
