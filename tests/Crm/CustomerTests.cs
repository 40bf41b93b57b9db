/*
 * Checks a customer's round trip through Customers: fields, custom data, a role and a password
 * saved together, then loaded by id, by e-mail and by guid, updated, and blocked from being
 * duplicated by e-mail.
 */
using System;
using CRM;
using ValtaVik;
using Xunit;

namespace Tests.Crm
{
	public class CustomerTests : InCrmRequest
	{
		public CustomerTests(CrmFixture site) : base(site) { }

		// A customer saved with roles and a password loads back by id, e-mail and guid; a
		// second customer with the same e-mail is refused.
		[Fact]
		public void SaveAndLoad_ByIdEmailGuid_RefusesDuplicate()
		{
			Sql sql = Db();
			sql.ExecuteQuery("INSERT INTO SkCRMRoles ([name]) VALUES (N'Dealer')");
			int dealer = sql.LastId;
			Customer c = new Customer { Email = "carl@crm.test", Name = "Carl", Surname = "Cole", City = "Kranj", Zip = 4000 };
			c.CustomData["vat"] = "SI123";
			c.SetPassword("s3cret");
			c.AddRoleId(dealer);
			c.Save();

			Customer byId = Customers.Load(c.Id);
			// FullName joins name and surname with a space, and the role comes back with its name.
			Assert.Equal(new object[] { "carl@crm.test", "Carl Cole", "Kranj", 4000, "SI123", "Dealer" }, new object[] { byId.Email, byId.FullName, byId.City, byId.Zip, byId.CustomData["vat"], byId.Roles[0].Name });
			Assert.True(byId.VerifyPassword("s3cret"));
			Assert.False(byId.VerifyPassword("other"));
			// Lookup by e-mail ignores surrounding spaces and letter case.
			Assert.Equal(c.Id, Customers.Load(" CARL@crm.test ").Id);
			// With an empty e-mail the guid is used, and its case is ignored.
			Assert.Equal(c.Id, Customers.Load("", byId.Guid.ToUpper()).Id);

			byId.RemoveRoleId(dealer);
			byId.City = "Bled";
			byId.Save();
			Assert.Empty(Customers.Load(c.Id).Roles);
			Assert.Equal("Bled", Customers.Load(c.Id).City);
			byId.Email = "carl@mail.test";
			byId.Save();
			Assert.Equal(c.Id, Customers.Load("carl@mail.test").Id);

			// Saving a new customer with another customer's e-mail throws; ThrowsAny accepts any
			// exception type.
			Exception e = Assert.ThrowsAny<Exception>(() => new Customer { Email = "carl@mail.test" }.Save());
			Assert.Contains("Cannot add duplicate customer (carl@mail.test)", e.Message);
		}
	}
}
