/*
 * Checks MailManager's address parsing and validateMail, which the tests expect to ask the
 * recipient domain's mail server whether the mailbox exists. The static constructor runs once
 * before any test and changes PATH for the whole test process, so other tests in the same run see
 * the change too.
 */
using System;
using System.IO;
using MyControls;
using Xunit;

namespace MyControls.Tests
{
	/// <summary>
	/// Needs postfix serving example.test on loopback port 25 (stubs/postfix/start); the MX look-up
	/// is the stand-in in stubs/nslookup, put first on PATH here.
	/// </summary>
	public class MailTests
	{
		/// <summary>
		/// xUnit creates a new class instance per test, so each test gets its own MailManager.
		/// </summary>
		private MailManager mail = new MyHelperData().MailManager;

		static MailTests()
		{
			// Walks up from the output folder to the one holding Backend.slnx. If none exists,
			// GetDirectoryName eventually returns null and Path.Combine throws, which fails every
			// test in the class.
			string dir = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(dir, "Backend.slnx")))
				dir = Path.GetDirectoryName(dir);
			Environment.SetEnvironmentVariable("PATH", Path.Combine(dir, "stubs", "nslookup") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
		}

		[Fact]
		public void ValidateMailAsksTheDomainsMailServer()
		{
			// An existing mailbox passes and an unknown one fails, so the check reaches the
			// recipient step.
			Assert.True(mail.validateMail("client.test", "a@client.test", "postmaster@example.test"));
			Assert.False(mail.validateMail("client.test", "a@client.test", "nobody123@example.test"));
		}

		[Fact]
		public void ValidateMailFalseForUnknownDomainLineBreakOrNoFrom()
		{
			// An empty sender, a domain with no mail server, and a line break in either the
			// greeting name or the recipient all give false.
			Assert.False(mail.validateMail("client.test", "", "postmaster@example.test"));
			Assert.False(mail.validateMail("client.test", "a@client.test", "postmaster@unknown.test"));
			Assert.False(mail.validateMail("client.test\r\nRSET", "a@client.test", "postmaster@example.test"));
			Assert.False(mail.validateMail("client.test", "a@client.test", "postmaster@example.test\n"));
		}

		[Fact]
		public void IsMailAddress()
		{
			// A two-part suffix such as .com.tr passes, while .travel fails.
			Assert.True(mail.IsMailAddress("ali.veli@site.com.tr"));
			Assert.False(mail.IsMailAddress("ali.site.com"));
			Assert.False(mail.IsMailAddress("ali@site.travel"));
			Assert.False(mail.IsMailAddress(""));
		}

		[Fact]
		public void AddressParts()
		{
			// The SMTP host is "mail." plus the domain. Without an @, all three parts come back
			// empty.
			Assert.Equal("ali", mail.GetMailBoxName("ali@site.com"));
			Assert.Equal("site.com", mail.GetDomainName("ali@site.com"));
			Assert.Equal("mail.site.com", mail.GetSmtpHostName("ali@site.com"));
			Assert.Equal("", mail.GetMailBoxName("ali"));
			Assert.Equal("", mail.GetDomainName("ali"));
			Assert.Equal("", mail.GetSmtpHostName("ali"));
		}
	}
}
