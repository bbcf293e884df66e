/*
 * Rewrites thumbnail image addresses into the addresses of their full-size images, using a fixed
 * table of per-host regular-expression rules. Each rule holds a test pattern, a rewrite pattern
 * with named groups and a replacement template, and its constructor swaps token names in them for
 * shared sub-expressions. ApplyMatchingTransformationsToThumbnail builds the table, tests the
 * thumbnail's Url against every rule in table order, and writes the rewritten address into
 * TargetUrl for each rule that matches, so the last matching rule decides the result. Nothing
 * changes a rule after its constructor, and rules share no state with each other.
 */
using System;
using System.Text.RegularExpressions;

namespace SiteDumperCore.WebAlbums {
	/// <summary>
	/// One rewrite rule. IsMatchingThumbnail says whether the rule applies and
	/// GetTransformedTargetLink produces the full-size address; callers are expected to call them
	/// in that order, since only the first checks for nulls.
	/// </summary>
	public class ThumbnailTransformation {
		/// <summary>
		/// Capturing alternation of the accepted file extensions. Matching uses default options and
		/// is case-sensitive, so upper-case forms are listed explicitly; a mixed-case extension
		/// such as "Jpg" matches neither form and the rule does not apply.
		/// </summary>
		private const string IMAGE_EXTENSIONS_REGEXP = "(gif|png|jpg|jpeg|GIF|JPG|JPEG|PNG)";
		/// <summary>
		/// One or more word characters, percent signs, hyphens or parentheses. It excludes '/' and
		/// '.', so one token always stays inside a single path segment and never swallows the
		/// extension.
		/// </summary>
		private const string URL_PART_REGEXP = "[\\w%\\-()]+";

		/// <summary>
		/// Label for the rule. Several table entries share the same label, so it does not identify
		/// a rule uniquely.
		/// </summary>
		private string name;
		/// <summary>
		/// Pattern that decides whether the rule applies, already expanded; the table writes it as
		/// the rewrite pattern without the named groups.
		/// </summary>
		private string matchingThumbnailLinkPattern;
		/// <summary>
		/// Anchored pattern whose named groups capture the pieces of the thumbnail address that the
		/// replacement reuses.
		/// </summary>
		private string targetLinkFromThumbnailLinkTransformationPattern;
		/// <summary>
		/// Replacement template using ${name} references to the groups of the rewrite pattern.
		/// </summary>
		private string targetLinkFromThumbnailLinkTransformationReplacement;

		/// <summary>
		/// Any of the three patterns may be null; expansion passes null through, and
		/// IsMatchingThumbnail then reports no match when the test pattern is null.
		/// </summary>
		public ThumbnailTransformation(string name, string matchingThumbnailLinkPattern, string targetLinkFromThumbnailLinkTransformationPattern, string targetLinkFromThumbnailLinkTransformationReplacement)
		{
			// Stored as given; only the pattern strings go through token expansion.
			this.name = name;
			// Expanded once here, so every later match sees the final regular expression text.
			this.matchingThumbnailLinkPattern = ExpandRegularExpressionTokens(matchingThumbnailLinkPattern);
			this.targetLinkFromThumbnailLinkTransformationPattern = ExpandRegularExpressionTokens(targetLinkFromThumbnailLinkTransformationPattern);
			// The replacement template is expanded too; the table's templates contain no token
			// names, so for them this leaves the text unchanged.
			this.targetLinkFromThumbnailLinkTransformationReplacement = ExpandRegularExpressionTokens(targetLinkFromThumbnailLinkTransformationReplacement);
		}

		/// <summary>
		/// Plain text substitution, not regex-aware: every occurrence of a token name is replaced
		/// wherever it stands, including inside a longer run such as "URL_PART_REGEXP_thumb", which
		/// becomes the URL part expression followed by "_thumb".
		/// </summary>
		private string ExpandRegularExpressionTokens(string expression)
		{
			// Null stays null so the constructor can take absent patterns without throwing.
			if ( expression == null ) {
				return expression;
			} else {
				string tempExpression = expression;

				// Inserting a parenthesised group inside a named group, as in
				// (?<id1>IMAGE_EXTENSIONS_REGEXP), yields a named group around an unnamed one; the
				// named group still captures the whole extension.
				tempExpression = tempExpression.Replace("IMAGE_EXTENSIONS_REGEXP", IMAGE_EXTENSIONS_REGEXP);
				// Neither expanded sub-expression contains the other token name, so the order of
				// these two substitutions does not change the result.
				tempExpression = tempExpression.Replace("URL_PART_REGEXP", URL_PART_REGEXP);

				return tempExpression;
			}
		}

		/// <summary>
		/// Returns true only when the thumbnail, its Url and the test pattern are all present and
		/// the pattern matches somewhere in the Url; the table's patterns are anchored with ^ and
		/// $, so for them the whole address must match.
		/// </summary>
		public bool IsMatchingThumbnail(Thumbnail thumbnail)
		{
			// These checks let ApplyMatchingTransformationsToThumbnail pass a null thumbnail
			// through every rule without an exception: each rule just reports no match.
			if ( thumbnail == null || thumbnail.Url == null || matchingThumbnailLinkPattern == null ) {
				return false;
			} else {
				// The static Regex.IsMatch builds the regex from the pattern string on each call,
				// using the library's internal cache of recently used patterns.
				return Regex.IsMatch(thumbnail.Url, matchingThumbnailLinkPattern);
			}
		}

		/// <summary>
		/// Produces the full-size address from the thumbnail's Url. It does not check for nulls, so
		/// a null thumbnail or Url throws; call it only after IsMatchingThumbnail returned true.
		/// </summary>
		public string GetTransformedTargetLink(Thumbnail thumbnail)
		{
			// Regex.Replace returns the input unchanged when the rewrite pattern does not match,
			// so a rule whose test pattern matches but whose rewrite pattern does not yields the
			// thumbnail's own Url as the target.
			return Regex.Replace(thumbnail.Url, targetLinkFromThumbnailLinkTransformationPattern, targetLinkFromThumbnailLinkTransformationReplacement);
		}

		/// <summary>
		/// Builds the full rule table; each call constructs new instances and runs token expansion
		/// for every rule again.
		/// </summary>
		public static ThumbnailTransformation[] LoadTransformations()
		{
			ThumbnailTransformation[] transformations = new ThumbnailTransformation[] {
				new ThumbnailTransformation("picposto.com",     "^http://(www.)?picposto.com/images/\\w+_thumb\\.IMAGE_EXTENSIONS_REGEXP$",               "^http://(?<id2>(www.)?)picposto.com/images/(?<file_name>\\w+)_thumb\\.(?<id1>IMAGE_EXTENSIONS_REGEXP)$",                                                        "http://${id2}picposto.com/images/${file_name}.${id1}"),
				new ThumbnailTransformation("freeporndumpster.com",     "^http://(www.)?freeporndumpster.com/\\w+/thumbs/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",       "^http://(?<id2>(www.)?)freeporndumpster.com/(?<id>\\w+)/thumbs/(?<name>\\w+)\\.(?<id1>IMAGE_EXTENSIONS_REGEXP)$",                                     "http://${id2}freeporndumpster.com/images/${id}/${name}.${id1}"),
				new ThumbnailTransformation("www.pichoso.de",       "^http://(www.)?pichoso.de/thumbs/\\w+-\\w+\\.IMAGE_EXTENSIONS_REGEXP$",                 "^http://(?<id4>(www.)?)pichoso.de/thumbs/(?<id1>\\w+)-(?<id2>\\w+)\\.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                             "http://${id4}pichoso.de/images/${id1}-${id2}.${id3}"),
				new ThumbnailTransformation("glowfoto.com",         "^http://img\\d.glowfoto.com/images/\\d+/\\d+/\\d+-\\w+T\\.IMAGE_EXTENSIONS_REGEXP$",    "^http://img(?<id>\\d).glowfoto.com/images/(?<year>\\d+)/(?<month>\\d+)/(?<day>\\d+)-(?<name>\\w+)T\\.(?<id1>IMAGE_EXTENSIONS_REGEXP)$",                 "http://img${id}.glowfoto.com/images/${year}/${month}/${day}-${name}L.${id1}"),
				new ThumbnailTransformation("pimpandhost.com",      "^http://(www.)?pimpandhost.com/media/simple/\\d//?thumbs/\\w+_1.IMAGE_EXTENSIONS_REGEXP$",      "^http://(?<id3>(www.)?)pimpandhost.com/media/simple/(?<id>\\d)//?thumbs/(?<name>\\w+)_1.(?<id2>IMAGE_EXTENSIONS_REGEXP)$",                                     "http://pimpandhost.com/media/simple/${id}/${name}.${id2}"),
				new ThumbnailTransformation("uploadingit.com",      "^http://uploadingit.com/thumbs/small/\\w+_\\w+/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",        "^http://uploadingit.com/thumbs/small/(?<id1>\\w+)_(?<id2>\\w+)/(?<id3>\\w+)\\.(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                                              "http://uploadingit.com/files/${id1}_${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("uploadingit.com",      "^http://uploadingit.com/thumbs/large/\\w+_\\w+/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",        "^http://uploadingit.com/thumbs/large/(?<id1>\\w+)_(?<id2>\\w+)/(?<id3>\\w+)\\.(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                                              "http://uploadingit.com/files/${id1}_${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("oddassy.net",          "^http://images.oddassy.net/images/\\w+_thumb\\.IMAGE_EXTENSIONS_REGEXP$",      "^http://images.oddassy.net/images/(?<name>\\w+)_thumb\\.(?<id1>IMAGE_EXTENSIONS_REGEXP)$",                                                                        "http://images.oddassy.net/images/${name}.${id1}"),
				new ThumbnailTransformation("imagereverb.com",      "^http://(www.)?imagereverb.com/\\w+/thumbs/\\w+/\\w+/\\w+-\\w+\\.IMAGE_EXTENSIONS_REGEXP$",     "^http://(?<id7>(www.)?)imagereverb.com/(?<id1>\\w+)/thumbs/(?<id2>\\w+)/(?<id3>\\w+)/(?<id4>\\w+)-(?<id5>\\w+)\\.(?<id6>IMAGE_EXTENSIONS_REGEXP)$",     "http://${id7}imagereverb.com/${id1}/images/${id2}/${id3}/${id4}-${id5}.${id6}"),
				new ThumbnailTransformation("imagefap.com",         "^http://\\w+.imagefap.com/images/thumb/\\w+/\\w+/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",      "^http://(?<id1>\\w+).imagefap.com/images/thumb/(?<id2>\\w+)/(?<id3>\\w+)/(?<id4>\\w+)\\.(?<id5>IMAGE_EXTENSIONS_REGEXP)$",                                       "http://cache.imagefap.com/images/full/${id2}/${id3}/${id4}.${id5}"),
				new ThumbnailTransformation("shareapic.net",        "^http://preview.shareapic.net/preview\\w+/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",        "^http://preview.shareapic.net/preview(?<id1>\\w+)/(?<id2>\\w+)\\.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                              "http://images.shareapic.net/fullsize${id1}/${id2}.${id3}"),
				new ThumbnailTransformation("imageshack.us",        "^http://\\w+.imageshack.us/\\w+/\\w+/\\w+\\.th\\.IMAGE_EXTENSIONS_REGEXP$",         "^http://(?<id1>\\w+).imageshack.us/(?<id2>\\w+)/(?<id3>\\w+)/(?<id4>\\w+)\\.th\\.(?<id5>IMAGE_EXTENSIONS_REGEXP)$",                                   "http://${id1}.imageshack.us/${id2}/${id3}/${id4}.${id5}"),
				new ThumbnailTransformation("paintedover.com",      "^http://\\w+.paintedover.com/uploads/thumbs/\\w+/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",      "^http://(?<id1>\\w+).paintedover.com/uploads/thumbs/(?<id2>\\w+)/(?<id3>\\w+)\\.(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                                      "http://${id1}.paintedover.com/uploads/${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("imagethrust.com",      "^http://\\w+.imagethrust.com/t/\\w+/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",      "^http://(?<id1>\\w+).imagethrust.com/t/(?<id2>\\w+)/(?<id3>\\w+)\\.(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                                       "http://${id1}.imagethrust.com/i/${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("photobucket.com - one level",
				                    "^http://s\\w+.photobucket.com/albums/URL_PART_REGEXP/URL_PART_REGEXP/th_URL_PART_REGEXP\\.IMAGE_EXTENSIONS_REGEXP$",
				                    "^http://s(?<id1>\\w+).photobucket.com/albums/(?<id3>URL_PART_REGEXP)/(?<id4>URL_PART_REGEXP)/th_(?<id5>URL_PART_REGEXP)\\.(?<id6>IMAGE_EXTENSIONS_REGEXP)$",
				                    "http://i${id1}.photobucket.com/albums/${id3}/${id4}/${id5}.${id6}"),
				new ThumbnailTransformation("photobucket.com - two levels",
				                    "^http://s\\w+.photobucket.com/albums/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP/th_URL_PART_REGEXP\\.IMAGE_EXTENSIONS_REGEXP$",
				                    "^http://s(?<id1>\\w+).photobucket.com/albums/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)/(?<id4>URL_PART_REGEXP)/th_(?<id5>URL_PART_REGEXP)\\.(?<id6>IMAGE_EXTENSIONS_REGEXP)$",
				                    "http://i${id1}.photobucket.com/albums/${id2}/${id3}/${id4}/${id5}.${id6}"),
				new ThumbnailTransformation("imagebeaver.com",      "^http://slave\\d+.imagebeaver.com/files/t/URL_PART_REGEXP/URL_PART_REGEXP\\.IMAGE_EXTENSIONS_REGEXP$",            "^http://slave(?<id1>\\d+).imagebeaver.com/files/t/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)\\.(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                         "http://slave${id1}.imagebeaver.com/files/i/${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("imageprimestar.info",  "^http://(www.)?imageprimestar.info/images.php/tURL_PART_REGEXP\\.IMAGE_EXTENSIONS_REGEXP$", "^http://(?<id3>(www.)?)imageprimestar.info/images.php/t(?<id1>URL_PART_REGEXP)\\.(?<id2>IMAGE_EXTENSIONS_REGEXP)$",                                    "http://${id3}imageprimestar.info/images.php/i${id1}.${id2}"),
				new ThumbnailTransformation("radikal.ru - 3 levels",
				                    "^http://\\w+.radikal.ru/\\w+/\\w+/\\w+t.IMAGE_EXTENSIONS_REGEXP$",
				                    "^http://(?<id1>\\w+).radikal.ru/(?<id2>\\w+)/(?<id3>\\w+)/(?<id4>\\w+)t.(?<id5>IMAGE_EXTENSIONS_REGEXP)$",
				                    "http://${id1}.radikal.ru/${id2}/${id3}/${id4}.${id5}"),
				new ThumbnailTransformation("radikal.ru - 4 levels",
				                    "^http://\\w+.radikal.ru/\\w+/\\w+/\\w+/\\w+t.IMAGE_EXTENSIONS_REGEXP$",
				                    "^http://(?<id1>\\w+).radikal.ru/(?<id2>\\w+)/(?<id3>\\w+)/(?<id4>\\w+)/(?<id5>\\w+)t.(?<id6>IMAGE_EXTENSIONS_REGEXP)$",
				                    "http://${id1}.radikal.ru/${id2}/${id3}/${id4}/${id5}.${id6}"),
				new ThumbnailTransformation("piccorner.com",       "^http://(www.)?piccorner.com/\\w+/images.php/t\\w+_\\w+.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id5>(www.)?)piccorner.com/(?<id1>\\w+)/images.php/t(?<id2>\\w+)_(?<id3>\\w+).(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                        "http://${id5}piccorner.com/${id1}/images.php/i${id2}_${id3}.${id4}"),
				new ThumbnailTransformation("earnwithporn.com",    "^http://(www.)?earnwithporn.com/gallery/upload/thumbs/\\w+-\\w+/\\w+.IMAGE_EXTENSIONS_REGEXP$", "^http://(?<id5>(www.)?)earnwithporn.com/gallery/upload/thumbs/(?<id1>\\w+)-(?<id2>\\w+)/(?<id3>\\w+).(?<id4>IMAGE_EXTENSIONS_REGEXP)$", "http://${id5}earnwithporn.com/gallery/upload/files/${id1}-${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("picsaway.com",        "^http://(www.)?picsaway.com/thumbs/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id3>(www.)?)picsaway.com/thumbs/(?<id1>URL_PART_REGEXP).(?<id2>IMAGE_EXTENSIONS_REGEXP)$",                                        "http://${id3}picsaway.com/uploads/${id1}.${id2}"),
				new ThumbnailTransformation("asultra.com",         "^http://\\w+.asultra.com/thumbs/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id3>\\w+).asultra.com/thumbs/(?<id1>URL_PART_REGEXP).(?<id2>IMAGE_EXTENSIONS_REGEXP)$",                                              "http://${id3}.asultra.com/images/${id1}.${id2}"),
				new ThumbnailTransformation("hugeup.com",          "^http://\\w+.hugeup.com/t/URL_PART_REGEXP/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>\\w+).hugeup.com/t/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP).(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                                    "http://${id1}.hugeup.com/f/${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("imagecrack.com",      "^http://(www.)?imagecrack.com/images/thumb/\\w+/\\w+/\\w+/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)imagecrack.com/images/thumb/(?<id2>\\w+)/(?<id3>\\w+)/(?<id4>\\w+)/(?<id5>URL_PART_REGEXP).(?<id6>IMAGE_EXTENSIONS_REGEXP)$","http://image.imagecrack.com/${id2}/${id3}/${id4}/${id5}.${id6}"),
				new ThumbnailTransformation("image-filer.com",     "^http://(www.)?image-filer.com/out.php/tURL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)image-filer.com/out.php/t(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                           "http://${id1}image-filer.com/out.php/i${id2}.${id3}"),
				new ThumbnailTransformation("imagesgal.com",       "^http://(www.)?imagesgal.com/thumb/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$",   "^http://(?<id1>(www.)?)imagesgal.com/thumb/(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                             "http://${id1}imagesgal.com/upload/${id2}.${id3}"),
				new ThumbnailTransformation("imageupper.com",      "^http://\\w+.imageupper.com/\\w+_t/\\w+/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>\\w+).imageupper.com/(?<id2>\\w+)_t/(?<id3>\\w+)/(?<id4>URL_PART_REGEXP).(?<id5>IMAGE_EXTENSIONS_REGEXP)$",                       "http://${id1}.imageupper.com/${id2}/${id3}/${id4}.${id5}"),
				new ThumbnailTransformation("myimgallery.com",     "^http://(www.)?myimgallery.com/images/URL_PART_REGEXP_thumb.IMAGE_EXTENSIONS_REGEXP$", "^http://(?<id1>(www.)?)myimgallery.com/images/(?<id2>URL_PART_REGEXP)_thumb.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                   "http://${id1}myimgallery.com/images/${id2}.${id3}"),
				new ThumbnailTransformation("picjackal.com",       "^http://\\w+.picjackal.com/images/tn_URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$",  "^http://(?<id1>\\w+).picjackal.com/images/tn_(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                               "http://${id1}.picjackal.com/images/${id2}.${id3}"),
				new ThumbnailTransformation("picsharebunny.com",   "^http://\\w+.picsharebunny.com/images/tn_URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>\\w+).picsharebunny.com/images/tn_(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                        "http://${id1}.picsharebunny.com/images/${id2}.${id3}"),
				new ThumbnailTransformation("picsuploader.com",    "^http://(www.)?picsuploader.com/images/URL_PART_REGEXP_thumb.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)picsuploader.com/images/(?<id2>URL_PART_REGEXP)_thumb.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                   "http://${id1}picsuploader.com/images/${id2}.${id3}"),
				new ThumbnailTransformation("pictureshoster.com",  "^http://(www.)?pictureshoster.com/files/URL_PART_REGEXP_thumb.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)pictureshoster.com/files/(?<id2>URL_PART_REGEXP)_thumb.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                               "http://${id1}pictureshoster.com/files/${id2}.${id3}"),
				new ThumbnailTransformation("pornimghost.com",     "^http://(www.)?pornimghost.com/files/URL_PART_REGEXP_thumb.IMAGE_EXTENSIONS_REGEXP$",  "^http://(?<id1>(www.)?)pornimghost.com/files/(?<id2>URL_PART_REGEXP)_thumb.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                         "http://${id1}pornimghost.com/fullsize/${id2}.${id3}"),
				new ThumbnailTransformation("purb.net",            "^http://(www.)?purb.net/thumbs/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$",   "^http://(?<id1>(www.)?)purb.net/thumbs/(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                                      "http://${id1}purb.net/uploads/${id2}.${id3}"),
				new ThumbnailTransformation("pixhost.org",         "^http://(www.)?pixhost.org/thumbs/URL_PART_REGEXP/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)pixhost.org/thumbs/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP).(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                            "http://${id1}pixhost.org/images/${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("filefap.com",         "^http://(www.)?filefap.com/thumbs/small/URL_PART_REGEXP/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)filefap.com/thumbs/small/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP).(?<id4>IMAGE_EXTENSIONS_REGEXP)$",                  "http://${id1}filefap.com/files/${id2}/${id3}.${id4}"),
				new ThumbnailTransformation("filefap.com",         "^http://fileserver\\d+.jpghosting.com/images/tn_URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://fileserver(?<id1>\\d+).jpghosting.com/images/tn_(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                 "http://fileserver${id1}.jpghosting.com/images/${id2}.${id3}"),
				new ThumbnailTransformation("largepic.net",        "^http://(www.)?largepic.net/images/URL_PART_REGEXP_thumb.IMAGE_EXTENSIONS_REGEXP$", "^http://(?<id1>(www.)?)largepic.net/images/(?<id2>URL_PART_REGEXP)_thumb.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                       "http://${id1}largepic.net/images/${id2}.${id3}"),
				new ThumbnailTransformation("largepic.net",        "^http://members.urdx.com/share/files/URL_PART_REGEXP/URL_PART_REGEXP_thumb.IMAGE_EXTENSIONS_REGEXP$","^http://members.urdx.com/share/files/(?<id1>URL_PART_REGEXP)/(?<id2>URL_PART_REGEXP)_thumb.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                    "http://members.urdx.com/share/files/${id1}/${id2}.${id3}"),
				new ThumbnailTransformation("freedigitalphotos.net","^http://www.freedigitalphotos.net/images/image.php\\?src=\\d+$","^http://www.freedigitalphotos.net/images/image.php\\?src=(?<id1>\\d+)$","http://www.freedigitalphotos.net/images/download_file2.php?pid=${id1}&sid=3"),
				new ThumbnailTransformation("supload.com",         "^http://\\w+.supload.com/thumbs/default/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$",  "^http://(?<id1>\\w+).supload.com/thumbs/default/(?<id2>URL_PART_REGEXP).(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                        "http://${id1}.supload.com/files/default/${id2}.${id3}"),
				new ThumbnailTransformation("myspacecdn.com v1",
				                            "^http://\\w+.ac-images.myspacecdn.com/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP_m.IMAGE_EXTENSIONS_REGEXP$",
				                            "^http://(?<id1>\\w+).ac-images.myspacecdn.com/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)/(?<id4>URL_PART_REGEXP)/(?<id5>URL_PART_REGEXP)_m.(?<id6>IMAGE_EXTENSIONS_REGEXP)$",
				                            "http://${id1}.ac-images.myspacecdn.com/${id2}/${id3}/${id4}/${id5}_l.${id6}"),
				new ThumbnailTransformation("myspacecdn.com v2",
				                            "^http://\\w+.ac-images.myspacecdn.com/URL_PART_REGEXP/URL_PART_REGEXP/m_URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$",
				                            "^http://(?<id1>\\w+).ac-images.myspacecdn.com/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)/m_(?<id4>URL_PART_REGEXP).(?<id5>IMAGE_EXTENSIONS_REGEXP)$",
				                            "http://${id1}.ac-images.myspacecdn.com/${id2}/${id3}/l_${id4}.${id5}"),
				new ThumbnailTransformation("hi5.com",
				                            "^http://photos\\w+.hi5.com/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP-01.IMAGE_EXTENSIONS_REGEXP$",
				                            "^http://photos(?<id1>\\w+).hi5.com/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)/(?<id4>URL_PART_REGEXP)/(?<id5>URL_PART_REGEXP)-01.(?<id6>IMAGE_EXTENSIONS_REGEXP)$",
				                            "http://photos${id1}.hi5.com/${id2}/${id3}/${id4}/${id5}-02.${id6}"),
				new ThumbnailTransformation("fotop.net",
				                            "^http://images.fotop.net/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP/URL_PART_REGEXP.thumb.IMAGE_EXTENSIONS_REGEXP$",
				                            "^http://images.fotop.net/(?<id1>URL_PART_REGEXP)/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)/(?<id4>URL_PART_REGEXP).thumb.(?<id5>IMAGE_EXTENSIONS_REGEXP)$",
				                            "http://images.fotop.net/${id1}/${id2}/${id3}/${id4}.${id5}"),
				new ThumbnailTransformation("tinypic.com",         "^http://\\w+.tinypic.com/URL_PART_REGEXP_th.IMAGE_EXTENSIONS_REGEXP$",          "^http://(?<id1>\\w+).tinypic.com/(?<id2>URL_PART_REGEXP)_th.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                                  "http://${id1}.tinypic.com/${id2}.${id3}"),
				new ThumbnailTransformation("imagehoster.generation-fx.de","^http://imagehoster.generation-fx.de/thumbnails/URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$","^http://imagehoster.generation-fx.de/thumbnails/(?<id1>URL_PART_REGEXP).(?<id2>IMAGE_EXTENSIONS_REGEXP)$",                                 "http://imagehoster.generation-fx.de/pictures/${id1}.${id2}"),
				new ThumbnailTransformation("www.mileyfansgallery.com",
				                            "^http://(www.)?mileyfansgallery.com/albums/URL_PART_REGEXP/URL_PART_REGEXP/thumb_URL_PART_REGEXP.IMAGE_EXTENSIONS_REGEXP$",
				                            "^http://(?<id1>(www.)?)mileyfansgallery.com/albums/(?<id2>URL_PART_REGEXP)/(?<id3>URL_PART_REGEXP)/thumb_(?<id4>URL_PART_REGEXP).(?<id5>IMAGE_EXTENSIONS_REGEXP)$",
				                            "http://${id1}mileyfansgallery.com/albums/${id2}/${id3}/${id4}.${id5}"),
				new ThumbnailTransformation("myadultimage.com",    "^http://(www.)?myadultimage.com/images/URL_PART_REGEXP_tn.IMAGE_EXTENSIONS_REGEXP$","^http://(?<id1>(www.)?)myadultimage.com/images/(?<id2>URL_PART_REGEXP)_tn.(?<id3>IMAGE_EXTENSIONS_REGEXP)$",                                  "http://${id1}myadultimage.com/images/${id2}.${id3}"),
				new ThumbnailTransformation("content.imagesocket.com - direct links",
				                            "^http://content.imagesocket.com/images/\\w+\\.IMAGE_EXTENSIONS_REGEXP$",
				                            "^http://content.imagesocket.com/images/(?<id>\\w+)\\.(?<id2>IMAGE_EXTENSIONS_REGEXP)$",
				                            "http://content.imagesocket.com/images/${id}.${id2}"),
			};
			// A fresh array is returned on every call, so a caller that changes it affects no
			// other caller.
			return transformations;
		}

		/// <summary>
		/// Sets TargetUrl from the rules that match the thumbnail; when no rule matches, TargetUrl
		/// keeps whatever value it had before, and a null thumbnail is left alone.
		/// </summary>
		public static void ApplyMatchingTransformationsToThumbnail(Thumbnail thumbnail)
		{
		    // The loop does not stop at the first match: every rule is tested, in table order.
		    foreach (ThumbnailTransformation transformation in LoadTransformations()) {
		        // Matching uses the thumbnail's Url, which this loop never changes, so each rule
		        // is tested against the original address and not against an earlier rewrite.
		        if (transformation.IsMatchingThumbnail(thumbnail)) {
		            // Each match overwrites TargetUrl, so when two rules match the same Url the
		            // one later in the table wins.
		            thumbnail.TargetUrl = transformation.GetTransformedTargetLink(thumbnail);
		        }
		    }
		}
	}
}
