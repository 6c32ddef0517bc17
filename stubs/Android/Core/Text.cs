// Stand-in for Mono.Android's Android.Text and Android.Text.Method: HTML as plain spanned text
// and the password transformation methods.
using System.Text.RegularExpressions;

namespace Android.Text
{
	public interface ISpanned { }

	class SpannedString : Java.Lang.Object, ISpanned
	{
		readonly string text;
		public SpannedString(string text) { this.text = text ?? ""; }
		public override string ToString() { return text; }
	}

	public static class Html
	{
		/// <summary>The text of the HTML: tags dropped, line breaks kept.</summary>
		public static ISpanned FromHtml(string source)
		{
			string s = Regex.Replace(source ?? "", "<br\\s*/?>", "\n", RegexOptions.IgnoreCase);
			return new SpannedString(System.Net.WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]+>", "")));
		}
	}
}

namespace Android.Text.Method
{
	public interface ITransformationMethod { }

	public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
	}

	public class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
	{
		public static HideReturnsTransformationMethod Instance { get; } = new HideReturnsTransformationMethod();
	}
}

namespace Android.Text.Style
{
	// The app imports this namespace and calls nothing from it.
	static class NamespaceAnchor { }
}
