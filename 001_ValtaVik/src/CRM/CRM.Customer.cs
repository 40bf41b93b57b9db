/*
 * Holds one CRM customer record in memory and writes it to the database. Contact fields, flags and
 * the CustomData table are edited directly. Roles load lazily from SkCRMCustomerRoles on first
 * access and change only in memory until SaveRoles runs. Every Save overload leads into
 * UpdateAndSave, which merges incoming fields and compares them with the stored customer. On any
 * change it appends a history row to SkCRMCustomerData and copies the same values onto the
 * SkCRMCustomers row. The password hash travels separately and is written only after SetPassword
 * has been called.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using ValtaVik;
using ValtaVik.CRM;

namespace CRM {
	public class Customer {
		public int Id;
		public string Email, Company, Name, Surname, Address1, Address2, City;
		public int Zip;
		public string Country, Phone1, Phone2, Fax;
		public string Guid;
		public bool EmailVerified;
		public bool BlockEmails;
		/// <summary>
		/// Compared through CustomDataHash when saving, so any change in its serialised XML counts
		/// as a modification.
		/// </summary>
		public Hashtable CustomData = new Hashtable();
		private string PasswordHash;
		public bool Update = false;
		public bool UpdateEmptyFields = false;
		/// <summary>
		/// Null until Roles is first read; after that, the loaded list is the working copy that
		/// AddRoleId, RemoveRoleId and SaveRoles operate on.
		/// </summary>
		private List<Role> roles = null;
		/// <summary>
		/// Set only by SetPassword, and UpdateAndSave writes the password column only while this is
		/// true, so a hash given through SetPasswordHash alone stays in memory and is not saved.
		/// </summary>
		private bool passwordHashChanged = false;

		public string FullName {
			get {
				string s = Common.CheckStr(Name).Trim();
				// A null Surname also passes this check and adds a trailing space, which the Trim
				// below removes; Name " Ann " with Surname "Lee" gives "Ann Lee".
				if (Surname != "") s = s + " " + Surname;
				s = s.Trim();
				return s;
			}
		}

		public string FullNameWithEmail {
			get {
				string s = FullName;
				// The e-mail is appended in parentheses unless the name already contains it; with
				// no name the result is the bare e-mail, and with neither it is an empty string.
				if (Email != null && Email != "" && !s.Contains(Email)) {
					if (s != "")
						s = s + " (" + Email + ")";
					else
						s = Email;
				}
				return s;
			}
		}

		public List<Role> Roles {
			get {
				if (roles == null) {
					roles = new List<Role>();
					DataTable dt = Cache.LoadQuery("SELECT roleId FROM SkCRMCustomerRoles WHERE customerId=" + Id, "CRM/customers");
					// A null table leaves the list empty, and the list is still cached, so the
					// query is not repeated on later reads.
					if (dt != null) {
						for (int i = 0; i < dt.Rows.Count; i++)
							roles.Add(ValtaVik.CRM.Roles.Load((int)dt.Rows[i]["roleId"]));
					}
				}
				return roles;
			}
		}

		public void SetPassword(string password) {
			Security security = new Security();
			// Only the hash is kept, and VerifyPassword checks a candidate password against that
			// hash.
			PasswordHash = security.CreatePasswordHash(password);
			passwordHashChanged = true;
		}

		public void SetPasswordHash(string hash) {
			PasswordHash = hash;
		}

		public bool VerifyPassword(string password) {
			Security security = new Security();
			return security.ComparePasswordHash(PasswordHash, password);
		}

		public string CustomDataHash() {
			// Hashes the XML form of CustomData, so UpdateAndSave can detect a change by comparing
			// two strings instead of comparing the tables entry by entry.
			return Common.Md5Hash(Support.HashtableToXml(CustomData));
		}

		public void ParseFullName(string fullName) {
			// The first space-separated token becomes Name and the rest are rejoined with single
			// spaces as Surname: "Ann Marie Lee" gives Name "Ann" and Surname "Marie Lee". Split
			// always returns at least one element, and consecutive spaces produce empty tokens
			// that still add a separator.
			string[] s = fullName.Split(' ');
			Name = "";
			Surname = "";
			if (s.Length > 0) Name = s[0].Trim();
			if (s.Length > 1) {
				for (int i = 1; i <= s.Length - 1; i++) {
					if (i > 1) Surname += " ";
					Surname += s[i].Trim();
				}
			}
		}

		public Customer() { }

		public void AddRoleId(int id) {
			bool found = false;
			// Reading Roles here triggers the lazy load, so the duplicate check also sees stored
			// roles; adding a role that is already present does nothing.
			for (int i = 0; i < Roles.Count; i++) {
				if (Roles[i].Id == id) {
					found = true;
					break;
				}
			}
			if (!found) Roles.Add(ValtaVik.CRM.Roles.Load(id));
		}

		public void RemoveRoleId(int id) {
			int itemIndex = -1;
			for (int i = 0; i < Roles.Count; i++) {
				if (Roles[i].Id == id) {
					itemIndex = i;
					break;
				}
			}
			// Only the first matching role is removed, and an absent id leaves the list unchanged;
			// the database is untouched until SaveRoles runs.
			if (itemIndex >= 0) Roles.RemoveAt(itemIndex);
		}

		public void SaveRoles() {
			Sql sql = new Sql();
			string idList = "";
			// Inserts each customer–role link that is missing while it collects the ids; roles 2
			// and 5 give idList "2,5".
			for (int i = 0; i < Roles.Count; i++) {
				if (idList != "") idList += ",";
				idList = idList + Roles[i].Id;
				if (sql.LoadQuery("SELECT id FROM SkCRMCustomerRoles WHERE customerId=" + Id + " AND roleId=" + Roles[i].Id) == null)
					sql.ExecuteQuery("INSERT INTO SkCRMCustomerRoles (customerId, roleId) VALUES (" + Id + ", " + Roles[i].Id + ")", false);
			}
			// Runs after the inserts and removes every stored link that is not in the list. With
			// an empty list the NOT IN clause is left out, so all of the customer's role links are
			// deleted.
			string deleteSql = "DELETE FROM SkCRMCustomerRoles WHERE customerId=" + Id;
			if (idList != "") deleteSql = deleteSql + " AND NOT roleId IN (" + idList + ")";
			sql.ExecuteQuery(deleteSql);
		}

		public void UpdateAndSave(Customer c, int modifiedByUserId) {
			UpdateAndSave(c, modifiedByUserId, true, true);
		}

		public void UpdateAndSave(Customer c, int modifiedByUserId, bool dropCache, bool updateRoles) {
			// Copies only the fields that c sets (non-null) onto this instance. When called from
			// Save, c is this, so the merge changes nothing. Email, EmailVerified and BlockEmails
			// are never taken from c.
			if (c.Company != null) {
				this.Company = c.Company;
			}
			if (c.Name != null) {
				this.Name = c.Name;
			}
			if (c.Surname != null) {
				this.Surname = c.Surname;
			}
			if (c.Address1 != null) {
				this.Address1 = c.Address1;
			}
			if (c.Address2 != null) {
				this.Address2 = c.Address2;
			}
			if (c.City != null) {
				this.City = c.City;
			}
			// Zip is copied for any non-negative value, so a negative Zip in c keeps the current
			// one.
			if (c.Zip >= 0) {
				this.Zip = c.Zip;
			}
			if (c.Country != null) {
				this.Country = c.Country;
			}
			if (c.Phone1 != null) {
				this.Phone1 = c.Phone1;
			}
			if (c.Phone2 != null) {
				this.Phone2 = c.Phone2;
			}
			if (c.Fax != null) {
				this.Fax = c.Fax;
			}
			if (c.CustomData != null) {
				this.CustomData = c.CustomData;
			}

			Sql sql = new Sql();

			Customer cUpdate = null;
			bool sqlRequired = false;
			// An existing customer is compared with the stored copy from Customers.Load. Null text
			// fields here are skipped, while Zip, both flags and the custom-data hash are always
			// compared.
			if (this.Id > 0) {
				cUpdate = Customers.Load(Id);

				if (this.Company != null) {
					if (cUpdate.Company != this.Company) sqlRequired = true;
				}

				if (this.Name != null) {
					if (cUpdate.Name != this.Name) sqlRequired = true;
				}

				if (this.Surname != null) {
					if (cUpdate.Surname != this.Surname) sqlRequired = true;
				}

				if (this.Address1 != null) {
					if (cUpdate.Address1 != this.Address1) sqlRequired = true;
				}

				if (this.Address2 != null) {
					if (cUpdate.Address2 != this.Address2) sqlRequired = true;
				}

				if (this.City != null) {
					if (cUpdate.City != this.City) sqlRequired = true;
				}

				if (cUpdate.Zip != this.Zip) {
					sqlRequired = true;
				}

				if (this.Country != null) {
					if (cUpdate.Country != this.Country) sqlRequired = true;
				}

				if (this.Phone1 != null) {
					if (cUpdate.Phone1 != this.Phone1) sqlRequired = true;
				}

				if (this.Phone2 != null) {
					if (cUpdate.Phone2 != this.Phone2) sqlRequired = true;
				}

				if (this.Fax != null) {
					if (cUpdate.Fax != this.Fax) sqlRequired = true;
				}

				if (this.Email != null) {
					if (cUpdate.Email != this.Email) sqlRequired = true;
				}

				if (this.CustomDataHash() != cUpdate.CustomDataHash()) {
					sqlRequired = true;
				}

				if (this.EmailVerified != cUpdate.EmailVerified) {
					sqlRequired = true;
				}

				if (this.BlockEmails != cUpdate.BlockEmails) {
					sqlRequired = true;
				}
			}
			else {
				// A new customer whose non-blank e-mail already exists in SkCRMCustomers is
				// rejected. Otherwise a row is inserted with only the trimmed e-mail, or NULL when
				// the e-mail is blank, which also skips the duplicate check.
				if ((this.Email ?? "").Trim() != "" && sql.LoadQuery("SELECT id FROM SkCRMCustomers WHERE email='" + Common.StringToSql(this.Email.Trim()) + "'") != null) throw new Exception("Customer:UpdateAndSave() - Cannot add duplicate customer (" + this.Email + ")");
				sql.ExecuteQuery("INSERT INTO SkCRMCustomers (email) VALUES (" + ((this.Email ?? "").Trim() != "" ? "'" + Common.StringToSql(this.Email.Trim()) + "'" : "NULL") + ")");
				// The insert's LastId becomes the customer id. The guid column, which the insert
				// did not fill, is then read back from the new row.
				Id = sql.LastId;
				DataTable dt = sql.LoadQuery("SELECT guid FROM SkCRMCustomers WHERE id=" + Id);
				if (dt != null) Guid = (string)dt.Rows[0]["guid"];
				// A new record always gets its full data written below.
				sqlRequired = true;
			}

			if (sqlRequired) {
				// Each change appends a new SkCRMCustomerData row that records who made it. Its id
				// then becomes the customer's dataId while the same values are copied onto
				// SkCRMCustomers, and both statements write empty strings as NULL.
				string customXml = Support.HashtableToXml(this.CustomData);
				sql.ExecuteQuery("INSERT INTO SkCRMCustomerData (customerId, company, email, [name], surname, address1, address2, city, zip, country, phone1, phone2, fax, customXml, createdBy, blockEmails, emailVerified) VALUES (" + Id + ", " + ((this.Company != null && this.Company != "") ? "'" + Common.StringToSql(this.Company) + "'" : "NULL") + ", '" + Common.StringToSql(this.Email) + "', " + ((this.Name != null && this.Name != "") ? "'" + Common.StringToSql(this.Name) + "'" : "NULL") + ", " + ((this.Surname != null && this.Surname != "") ? "'" + Common.StringToSql(this.Surname) + "'" : "NULL") + ", " + ((this.Address1 != null && this.Address1 != "") ? "'" + Common.StringToSql(this.Address1) + "'" : "NULL") + ", " + ((this.Address2 != null && this.Address2 != "") ? "'" + Common.StringToSql(this.Address2) + "'" : "NULL") + ", " + ((this.City != null && this.City != "") ? "'" + Common.StringToSql(this.City) + "'" : "NULL") + ", " + Common.IntToSql(this.Zip) + ", " + ((this.Country != null && this.Country != "") ? "'" + Common.StringToSql(this.Country) + "'" : "NULL") + ", " + ((this.Phone1 != null && this.Phone1 != "") ? "'" + Common.StringToSql(this.Phone1) + "'" : "NULL") + ", " + ((this.Phone2 != null && this.Phone2 != "") ? "'" + Common.StringToSql(this.Phone2) + "'" : "NULL") + ", " + ((this.Fax != null && this.Fax != "") ? "'" + Common.StringToSql(this.Fax) + "'" : "NULL") + ", " + (customXml != null ? "'" + Common.StringToSql(customXml) + "'" : "NULL") + ", " + Common.IntToSql(modifiedByUserId) + ", " + Common.BitToSql(BlockEmails) + ", " + Common.BitToSql(EmailVerified) + ")");
				int id = sql.LastId;
				// The customer row is updated only when the data insert returned an id.
				if (id > 0)
					sql.ExecuteQuery("UPDATE SkCRMCustomers " +
						" SET dataId=" + id +
						", company=" + ((this.Company != null && this.Company != "") ? "'" + Common.StringToSql(this.Company) + "'" : "NULL") +
						", email='" + Common.StringToSql(this.Email) + "'" +
						", [name]=" + ((this.Name != null && this.Name != "") ? "'" + Common.StringToSql(this.Name) + "'" : "NULL") +
						", surname=" + ((this.Surname != null && this.Surname != "") ? "'" + Common.StringToSql(this.Surname) + "'" : "NULL") +
						", address1=" + ((this.Address1 != null && this.Address1 != "") ? "'" + Common.StringToSql(this.Address1) + "'" : "NULL") +
						", address2=" + ((this.Address2 != null && this.Address2 != "") ? "'" + Common.StringToSql(this.Address2) + "'" : "NULL") +
						", city=" + ((this.City != null && this.City != "") ? "'" + Common.StringToSql(this.City) + "'" : "NULL") +
						", zip=" + Common.IntToSql(this.Zip) +
						", country=" + ((this.Country != null && this.Country != "") ? "'" + Common.StringToSql(this.Country) + "'" : "NULL") +
						", phone1=" + ((this.Phone1 != null && this.Phone1 != "") ? "'" + Common.StringToSql(this.Phone1) + "'" : "NULL") +
						", phone2=" + ((this.Phone2 != null && this.Phone2 != "") ? "'" + Common.StringToSql(this.Phone2) + "'" : "NULL") +
						", fax=" + ((this.Fax != null && this.Fax != "") ? "'" + Common.StringToSql(this.Fax) + "'" : "NULL") +
						", emailVerified=" + Common.BitToSql(this.EmailVerified) +
						", blockEmails=" + Common.BitToSql(this.BlockEmails) +
						", updatedOn=getdate(), updatedBy=" + Common.IntToSql(modifiedByUserId) +
						" WHERE id=" + Id);
			}

			// The password is written apart from the data history, and only after SetPassword was
			// called on this instance.
			if (passwordHashChanged) {
				sql.ExecuteQuery("UPDATE SkCRMCustomers SET password='" + Common.StringToSql(PasswordHash) + "' WHERE id=" + Id);
			}

			// Roles are saved after the rows above, so a new customer's links use the Id that was
			// just assigned.
			if (updateRoles) SaveRoles();

			if (dropCache) Customers.DropSqlCache();
		}

		public void Save() {
			// Saves with modifier id 0, and both roles and the cache are refreshed.
			UpdateAndSave(this, 0);
		}

		public void Save(int userId) {
			Save(userId, true);
		}

		public void Save(int userId, bool dropCache) {
			Save(userId, dropCache, true);
		}

		public void Save(int userId, bool dropCache, bool updateRoles) {
			UpdateAndSave(this, userId, dropCache, updateRoles);
		}
	}
}
