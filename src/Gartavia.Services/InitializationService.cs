/*
 * Runs the auto-signer's setup flow. GenerateInitializationPage builds an HTML form that posts a
 * private key, a node choice and a prefilled salt. Initialize takes those values and returns an
 * access secret, which GenerateKeyPage renders for the operator to copy. CheckIfCorrectBearer
 * later compares incoming bearer strings against a value derived from the stored salt, so
 * Initialize must run before any bearer check. GetActiveNode reads the node field, while
 * Initialize and SwitchNode write it. The two page builders share header and footer markup whose
 * opening and closing tags must stay paired.
 */
using System;
using Gartavia.Core.Interface;
using Gartavia.Core.Crypto;
using Microsoft.Extensions.Configuration;
using System.Linq;
using Gartavia.Models.Enums;
using Gartavia.Utilities.Interface;
using Gartavia.Utilities.Logs;
using System.Text;

namespace Gartavia.Services
{
    public class InitializationService : Gartavia.Services.Interface.IInitializationService
    {

        /// <summary>
        /// Starts at testnet so GetActiveNode has a value before Initialize or SwitchNode runs.
        /// Initialize overwrites it with the operator's choice, and SwitchNode can change it at any
        /// time afterwards.
        /// </summary>
        private ENode _node = ENode.Testnet;
        private readonly IProximaxBlockchainPortal blockchainPortal;
        /// <summary>
        /// Static, so every instance writes to one shared logger, and each new instance's
        /// constructor replaces it.
        /// </summary>
        private static IGartaviaLogger _logger;
        private readonly IConfiguration configuration;
        private readonly ICryptographyService cryptographyService;
        /// <summary>
        /// Static, so once Initialize sets it on any instance, CheckIfInitialized returns true on
        /// every instance for the rest of the process. Nothing in this class ever sets it back to
        /// false.
        /// </summary>
        private static bool isInitialized;
        /// <summary>
        /// Null until Initialize stores the operator's salt. CheckIfCorrectBearer reads this field,
        /// so a bearer check made before Initialize passes null to DecryptAsymmetric. Unlike
        /// isInitialized, this value belongs to one instance only.
        /// </summary>
        private string _salt = null;

        public InitializationService(IProximaxBlockchainPortal blockchainPortal, IConfiguration configuration)
        {
            this.configuration = configuration;
            this.blockchainPortal = blockchainPortal;
            cryptographyService = new Gartavia.Core.Crypto.CryptographyService();
            // Runs on every construction and reassigns the static logger, so the most recently
            // built instance decides where all instances log.
            _logger = LoggerFactory.GetLogger(Gartavia.Utilities.Models.ELogger.FILE);
        }
        public ENode GetActiveNode()
        {
            // Logs the node on every call, so frequent callers add one log entry each time.
            _logger.LogData($"Node: {_node}");
            return _node;
        }
        public bool CheckIfInitialized()
        {
            return isInitialized;
        }
        /// <summary>
        /// Changes only the node. It does not check isInitialized and leaves the salt and the
        /// issued secret as they are, so switching networks keeps the same bearer token valid.
        /// </summary>
        public void SwitchNode(ENode node)
        {
            _node = node;
        }
        /// <summary>
        /// Stores the salt, derives the access secret from it, runs the encryption calls and only
        /// then records the node and the initialized flag. The returned secret is what
        /// GenerateKeyPage is meant to display and what callers later present as a bearer.
        /// </summary>
        public string Initialize(string privateKey, string salt, ENode node)
        {
            _logger.LogInfo("Initializing autosigner....");
            _logger.LogData($"Node: {node}");
            // Stored before anything else because both the token derivation below and every later
            // CheckIfCorrectBearer call depend on this value.
            _salt = salt;
            // The secret comes from RandomTokenString given the operator's salt. This exact string
            // is returned to the caller, so any change here changes which token the operator sees.
            var accessSecret = CryptographyService.Encryption.RandomTokenString(_salt);
            CryptographyService.Encryption.Encrypt(privateKey, accessSecret);
            CryptographyService.Encryption.EncryptAsymmetric(accessSecret, _salt);
            // The flag and the node are set only after all three crypto calls return. If any of
            // them throws, isInitialized stays false and _node keeps its earlier value, although
            // _salt has already been overwritten.
            isInitialized = true;
            _node = node;
            return accessSecret;
        }

        /// <summary>
        /// Returns true only when the string produced from the stored salt matches the supplied
        /// bearer exactly. It does no parsing, so any "Bearer " prefix must be removed before this
        /// is called.
        /// </summary>
        public bool CheckIfCorrectBearer(string bearer)
        {
            _logger.LogInfo("Checking bearer token...");
            // Only the stored salt is passed in. The comparison value therefore depends entirely
            // on what Initialize saved, and a later Initialize with a different salt changes which
            // bearer passes.
            var decryptedSecret = CryptographyService.Encryption.DecryptAsymmetric(_salt);
            // Ordinal comparison is exact and case-sensitive, and no trimming happens. "abc" and
            // "ABC" differ, and a bearer with a trailing space fails.
            if (string.Equals(decryptedSecret, bearer, StringComparison.Ordinal))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Builds the complete page in one method instead of calling GetPageHeader and
        /// GetPageFooter. Its inline styles differ from the header's: here there are col-md-12 and
        /// section-button rules, and no btn-primary or form-field rules. Edits to the shared header
        /// therefore do not reach this page.
        /// </summary>
        public string GenerateKeyPage(string accessToken)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append("<!DOCTYPE html>\n");
                sb.Append("<!-- saved from url=(0071)http://pages.example/gartavia-developer-account-verification.html -->\n");
                sb.Append("<html>\n");
                sb.Append("\n");
                sb.Append("<head>\n");
                sb.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">\n");
                sb.Append("\n");
                sb.Append("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n");
                sb.Append("<title>ZenbeRex Wallet Autosigner</title>\n");
                sb.Append("\n");
                sb.Append("<style type=\"text/css\">\n");
                sb.Append("img {\n");
                sb.Append("max-width: 600px;\n");
                sb.Append("outline: none;\n");
                sb.Append("text-decoration: none;\n");
                sb.Append("-ms-interpolation-mode: bicubic;\n");
                sb.Append("}\n");
                sb.Append("\n");
                sb.Append("a {\n");
                sb.Append("text-decoration: none;\n");
                sb.Append("border: 0;\n");
                sb.Append("outline: none;\n");
                sb.Append("color: #ffffff;\n");
                sb.Append("}\n");
                sb.Append("\n");
                sb.Append("a img {\n");
                sb.Append("border: none;\n");
                sb.Append("}\n");
                sb.Append("\n");
                sb.Append("body {\n");
                sb.Append("-webkit-font-smoothing: antialiased;\n");
                sb.Append("-webkit-text-size-adjust: none;\n");
                sb.Append("width: 100%;\n");
                sb.Append("height: 100%;\n");
                sb.Append("font-family: 'Arial', sans-serif;\n");
                sb.Append("font-weight: 400;\n");
                sb.Append("font-size: 16px;\n");
                sb.Append("line-height: 1.4em;\n");
                sb.Append("text-align: center;\n");
                sb.Append("}\n");
                sb.Append("\n");
                sb.Append("h1,\n");
                sb.Append("h2,\n");
                sb.Append("h3,\n");
                sb.Append("h4,\n");
                sb.Append("h5,\n");
                sb.Append("h6,\n");
                sb.Append("td {\n");
                sb.Append("line-height: 1.4em;\n");
                sb.Append("}\n");
                sb.Append(".col-md-12{\n");
                sb.Append("display:flex;\n");
                sb.Append("flex-direction: column;\n");
                sb.Append("grid-gap: 10px;\n");
                sb.Append("padding:20px;\n");
                sb.Append("}\n");
                sb.Append("input{\n");
                sb.Append("height:50px;\n");
                sb.Append("\n");
                sb.Append("}\n");
                sb.Append(".section-button{\n");
                sb.Append("text-align: left;\n");
                sb.Append("}\n");
                sb.Append("\n");
                sb.Append("\n");
                sb.Append("</style>\n");
                sb.Append("\n");
                sb.Append("<style type=\"text/css\" media=\"screen\">\n");
                sb.Append("@media screen {\n");
                sb.Append("\n");
                sb.Append("/*Thanks Outlook 2013! http://goo.gl/XLxpyl*/\n");
                sb.Append("td,\n");
                sb.Append("h1,\n");
                sb.Append("h2,\n");
                sb.Append("h3 {\n");
                sb.Append("font-family: 'Arial', sans-serif !important;\n");
                sb.Append("}\n");
                sb.Append("}\n");
                sb.Append("</style>\n");
                sb.Append("\n");
                sb.Append("<style type=\"text/css\" media=\"only screen and (max-width: 480px)\">\n");
                sb.Append("@media only screen and (max-width: 480px) {\n");
                sb.Append("table[class=\"w320\"] {\n");
                sb.Append("width: 320px !important;\n");
                sb.Append("}\n");
                sb.Append("}\n");
                sb.Append("</style>\n");
                sb.Append("</head>\n");
                sb.Append("\n");
                // The body opens an outer table and an inner table that are closed near the end of
                // this method. Content added between them must keep the nesting balanced.
                sb.Append("<body\n");
                sb.Append("style=\"padding: 40px 0; margin:0; display:block; background-color:#221C1D; -webkit-text-size-adjust:none; font-family: Arial, sans-serif; font-weight: 400; font-size: 16px;\">\n");
                sb.Append("<table style=\"border-collapse: collapse; width: 100%; height: 100%;\" cellpadding=\"0\" cellspacing=\"0\">\n");
                sb.Append("<tbody>\n");
                sb.Append("<tr>\n");
                sb.Append("<td style=\"width: 100%; vertical-align: top\">\n");
                sb.Append("\n");
                sb.Append("<!-- START TABLE INNER CONTENT -->\n");
                sb.Append("<table style=\"border-collapse: collapse; width: 100%; max-width: 600px; margin: 0 auto;\"\n");
                sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
                sb.Append("<tbody>\n");
                sb.Append("<tr>\n");
                sb.Append("<td>\n");
                sb.Append("\n");
                sb.Append("<!-- START LOGO -->\n");
                sb.Append("<table\n");
                sb.Append("style=\"border-collapse: collapse; width: 100%; margin: 0; background-color: #2B2522; color: #ffffff; text-align: left;\"\n");
                sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
                sb.Append("<tbody>\n");
                sb.Append("<tr>\n");
                sb.Append("<td style=\"padding: 40px 30px 25px;\">\n");
                sb.Append("<a href=\"https://games.example/\" style=\"color: #ffffff;\"><img\n");
                sb.Append("src=\"https://gamer-assets.example/assets/img/ZenbeRex-Games.1e264523.svg\"\n");
                sb.Append("width=\"120\" alt=\"ZenbeRex\"></a>\n");
                sb.Append("</td>\n");
                sb.Append("</tr>\n");
                sb.Append("</tbody>\n");
                sb.Append("</table>\n");
                sb.Append("<!-- END LOGO -->\n");
                sb.Append("<!-- START CONTENT -->\n");
                sb.Append("\n");
                sb.Append("<div>\n");
                sb.Append("<div class=\"container\" style=\"background-color:white\">\n");
                sb.Append("<div class=\"row\">\n");
                sb.Append("<div class=\"col-md-12\">\n");
                // The token is the textarea's only content, with no whitespace around it. The
                // select script below therefore picks up exactly the token.
                sb.Append("<textarea type=\"text\" rows=\"5\" placeholder=\"\" id=\"myInput\">");
                sb.Append(accessToken);
                sb.Append("</textarea>\n");
                sb.Append("<div class=\"section-button\">\n");
                // The button calls the script function defined at the end of the page. The names
                // myFunction and myInput must stay in step with the script.
                sb.Append("<button onclick=\"myFunction()\" style=\"background-color: #0070FF;border-radius:5px; color:white; border:transparent;padding:10px 30px\">Select</button>\n");
                sb.Append("</div>\n");
                sb.Append("\n");
                sb.Append("<p style=\"text-align: left;\">This is a non-expiring access token. Please keep this in a safe\n");
                sb.Append("place, and ideally do not expose to client application. Multisig\n");
                sb.Append("microservice and rules currently in development.\n");
                sb.Append("<br><a href=\"https://docs.example//docs/wallet-microservice/intro\" target=\"_blank\"\n");
                sb.Append("style=\"color: #0070FF; text-decoration: underline; font-weight: 700; word-break: break-all;\">more\n");
                sb.Append("details in the documentation</a>\n");
                sb.Append("</p>\n");
                sb.Append("</div>\n");
                sb.Append("</div>\n");
                sb.Append("</div>\n");
                sb.Append("</div>\n");
                sb.Append("<!-- END CONTENT -->\n");
                sb.Append("<!-- START FOOTER -->\n");
                sb.Append("<table\n");
                sb.Append("style=\"border-collapse: collapse; width: 100%; margin: 0 auto; background-color: #2B2522; color:#ddd; font-size:10px; text-align: left;\"\n");
                sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
                sb.Append("<tbody>\n");
                sb.Append("<tr>\n");
                sb.Append("<td style=\"padding: 10px 30px;\">\n");
                sb.Append("<p style=\"font-size: 12px;\">© Copyright 2022 ZenbeRex. All rights reserved.</p>\n");
                sb.Append("</td>\n");
                sb.Append("</tr>\n");
                sb.Append("</tbody>\n");
                sb.Append("</table>\n");
                sb.Append("<!-- END FOOTER -->\n");
                sb.Append("\n");
                sb.Append("</td>\n");
                sb.Append("</tr>\n");
                sb.Append("</tbody>\n");
                sb.Append("</table>\n");
                sb.Append("<!-- END TABLE INNER CONTENT -->\n");
                sb.Append("</td>\n");
                sb.Append("</tr>\n");
                sb.Append("</tbody>\n");
                sb.Append("</table>\n");
                sb.Append("<script>\n");
                // Selects all text in the token textarea so the operator can copy it. The page
                // only selects the text and does nothing else with it.
                sb.Append("function myFunction() {\n");
                sb.Append("/* Get the text field */\n");
                sb.Append("var copyText = document.getElementById(\"myInput\");\n");
                sb.Append("\n");
                sb.Append("/* Select the text field */\n");
                sb.Append("copyText.select();\n");
                // The range end of 99999 reaches past any realistic token length, so the whole
                // token is selected where select() alone falls short.
                sb.Append("copyText.setSelectionRange(0, 99999); /* For mobile devices */\n");
                sb.Append("\n");
                sb.Append("/* Copy the text inside the text field */\n");
                sb.Append("\n");
                sb.Append("/* Alert the copied text */\n");
                sb.Append("}\n");
                sb.Append("</script>\n");
                sb.Append("</body>\n");
                sb.Append("\n");
                sb.Append("</html>\n");
            }
            catch (Exception e)
            {
                // Logs to the console and the logger, then falls through to return whatever markup
                // was built before the exception. This method therefore never returns null.
                System.Console.WriteLine(e);
                _logger.LogError(e.ToString());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Assembles the page as shared header, form content, then shared footer. The header leaves
        /// a table cell open that the content fills and the footer closes, so the three pieces must
        /// be appended in this order. Returns null on any exception.
        /// </summary>
        public string GenerateInitializationPage()
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(GetPageHeader());
                sb.Append("<!-- START CONTENT -->\n");
                sb.Append("<table\n");
                sb.Append("style=\"border-collapse: collapse; width: 100%; margin: 0 auto; background-color: #ffffff; color: #000; text-align: left;\"\n");
                sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
                sb.Append("<tbody>\n");
                sb.Append("<tr>\n");
                sb.Append("<td style=\"font-size: 24px; font-weight: 700; padding: 40px 30px 0;\">\n");
                sb.Append("<p style=\"margin: 0;\">ZenbeRex Wallet Autosigner</p>\n");
                sb.Append("</td>\n");
                sb.Append("</tr>\n");
                sb.Append("<tr>\n");
                sb.Append("<td style=\"font-size: 14px; font-weight: 400; padding: 0 30px 40px;\">\n");
                sb.Append("<p style=\"margin-top: 50px;font-size:18px\"><strong>Hi!</strong></p>\n");
                sb.Append("<p style=\"font-size: 16px;\">You can create a permanent token authorization for your\n");
                sb.Append("autosigner. If you suspect that your connection has been\n");
                sb.Append("compromised, you can revoke the token at any moment and generate\n");
                sb.Append("a new one by restarting this service.\n");
                sb.Append("<br><a href=\"https://docs.example/docs/wallet-microservice/intro\" target=\"_blank\"\n");
                sb.Append("style=\"color: #0070FF; text-decoration: underline; font-weight: 700; word-break: break-all;\">more\n");
                sb.Append("details in the documentation</a>\n");
                sb.Append("</p>\n");
                sb.Append("<p>\n");
                sb.Append("<!-- Code by w3codegenerator.com -->\n");
                // Posts multipart form data to the site root in the same tab. The name attributes
                // privateKey, node and salt are the keys under which the three values arrive.
                sb.Append("<form class=\"generated-form\" method=\"POST\"\n");
                sb.Append("action=\"/\"\n");
                sb.Append("enctype=\"multipart/form-data\" target=\"_self\">\n");
                sb.Append("<label for=\"privateKey\">Private Key:</label>\n");
                sb.Append("<textarea type=\"password\" id=\"privateKey\" name=\"privateKey\"></textarea>\n");
                sb.Append("\n");
                sb.Append("<label for=\"node\">Select Node:</label>\n");
                // The option values testnet and mainnet are the strings submitted as node. The
                // text after each value is only a label for the operator.
                sb.Append("<select id=\"node\" name=\"node\" style=\"min-width: 100%;min-height:30px;\">\n");
                sb.Append("<option value=\"testnet\">testnet (https://api-2.testnet2.xpxsirius.io)</option>\n");
                sb.Append("<option value=\"mainnet\">mainnet (https://betelgeuse.xpxsirius.io) </option>\n");
                sb.Append("</select>\n");
                sb.Append("<label for=\"salt\">Access Token Salt:</label>\n");
                sb.Append("<textarea type=\"salt\" id=\"salt\" name=\"salt\">");
                // The salt is prefilled from RandomTokenString given the configured secret
                // setting, computed again each time the page is built. The field stays editable,
                // so the submitted salt can differ from this generated value.
                sb.Append(Gartavia.Core.Crypto.CryptographyService.Encryption.RandomTokenString(configuration["secret"]));
                sb.Append("</textarea>\n");
                sb.Append("<label for=\"cars\">Custom Rules (coming soon):</label>\n");
                // Disabled, so browsers leave this field out of the form submission and no rule
                // text reaches the server.
                sb.Append("<textarea id=\"w3codeGenText\" name=\"textarea\" rows=\"3\" cols=\"50\"\n");
                sb.Append("disabled>\n");
                sb.Append("</textarea>\n");
                sb.Append("<button type=\"submit\" target=\"_blank\" class=\"btn-primary\">Initialize</button>\n");
                sb.Append("</form>\n");
                // Conditional comments that browsers treat as ordinary HTML comments. They have no
                // effect on the form in a web page.
                sb.Append("<!--[if mso]>\n");
                sb.Append("<v:roundrect xmlns:v=\"urn:schemas-microsoft-com:vml\" xmlns:w=\"urn:schemas-microsoft-com:office:word\" href=\"https://games.example/\" style=\"height:80px;v-text-anchor:middle;width:200px;text-align: center;\" arcsize=\"8%\" stroke=\"f\" fillcolor=\"#0070FF\">\n");
                sb.Append("<w:anchorlock/><![endif]-->\n");
                sb.Append("<!--[if mso]></center>\n");
                sb.Append("</v:roundrect>\n");
                sb.Append("<![endif]-->\n");
                sb.Append("</p>\n");
                sb.Append("</td>\n");
                sb.Append("</tr>\n");
                sb.Append("</tbody>\n");
                sb.Append("</table>\n");
                sb.Append("<!-- END CONTENT -->\n");
                // Closes the body tables and the document that GetPageHeader opened. Any table or
                // cell added in the content above must be closed before this point.
                sb.Append(GetPageFooter());

                return sb.ToString();
            }
            catch (Exception e)
            {
                // Unlike GenerateKeyPage, failure here yields null rather than partial markup.
                // Callers must handle a null page.
                System.Console.WriteLine(e);
                _logger.LogError(e.ToString());
                return null;
            }

        }
        /// <summary>
        /// Closes, innermost first, the cell and the two tables opened by GetPageHeader, then the
        /// body and html tags. It assumes the content between them left no tags open.
        /// </summary>
        private string GetPageFooter()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!-- START FOOTER -->\n");
            sb.Append("<table\n");
            sb.Append("style=\"border-collapse: collapse; width: 100%; margin: 0 auto; background-color: #2B2522; color:#ddd; font-size:10px; text-align: left;\"\n");
            sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
            sb.Append("<tbody>\n");
            sb.Append("<tr>\n");
            sb.Append("<td style=\"padding: 10px 30px;\">\n");
            sb.Append("<p style=\"font-size: 12px;\">© Copyright 2022 ZenbeRex. All rights reserved.</p>\n");
            sb.Append("</td>\n");
            sb.Append("</tr>\n");
            sb.Append("</tbody>\n");
            sb.Append("</table>\n");
            sb.Append("<!-- END FOOTER -->\n");
            sb.Append("\n");
            sb.Append("</td>\n");
            sb.Append("</tr>\n");
            sb.Append("</tbody>\n");
            sb.Append("</table>\n");
            sb.Append("<!-- END TABLE INNER CONTENT -->\n");
            sb.Append("</td>\n");
            sb.Append("</tr>\n");
            sb.Append("</tbody>\n");
            sb.Append("</table>\n");
            sb.Append("\n");
            sb.Append("</body>\n");
            sb.Append("\n");
            sb.Append("</html>\n");
            return sb.ToString();
        }

        /// <summary>
        /// Returns an unfinished document. It stops inside an open table cell after the logo, so on
        /// its own it is not valid HTML and must be followed by content and then GetPageFooter.
        /// </summary>
        private string GetPageHeader()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\n");
            sb.Append("<!-- saved from url=(0071)http://pages.example/gartavia-developer-account-verification.html -->\n");
            sb.Append("<html>\n");
            sb.Append("\n");
            sb.Append("<head>\n");
            sb.Append("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=UTF-8\">\n");
            sb.Append("\n");
            sb.Append("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">\n");
            sb.Append("<title>ZenbeRex Wallet Autosigner</title>\n");
            sb.Append("\n");
            sb.Append("<style type=\"text/css\">\n");
            sb.Append("img {\n");
            sb.Append("max-width: 600px;\n");
            sb.Append("outline: none;\n");
            sb.Append("text-decoration: none;\n");
            sb.Append("-ms-interpolation-mode: bicubic;\n");
            sb.Append("}\n");
            sb.Append("\n");
            sb.Append("a {\n");
            sb.Append("text-decoration: none;\n");
            sb.Append("border: 0;\n");
            sb.Append("outline: none;\n");
            sb.Append("color: #ffffff;\n");
            sb.Append("}\n");
            sb.Append("\n");
            sb.Append("a img {\n");
            sb.Append("border: none;\n");
            sb.Append("}\n");
            sb.Append("\n");
            sb.Append("body {\n");
            sb.Append("-webkit-font-smoothing: antialiased;\n");
            sb.Append("-webkit-text-size-adjust: none;\n");
            sb.Append("width: 100%;\n");
            sb.Append("height: 100%;\n");
            sb.Append("font-family: 'Arial', sans-serif;\n");
            sb.Append("font-weight: 400;\n");
            sb.Append("font-size: 16px;\n");
            sb.Append("line-height: 1.4em;\n");
            sb.Append("text-align: center;\n");
            sb.Append("}\n");
            sb.Append("\n");
            sb.Append("h1,\n");
            sb.Append("h2,\n");
            sb.Append("h3,\n");
            sb.Append("h4,\n");
            sb.Append("h5,\n");
            sb.Append("h6,\n");
            sb.Append("td {\n");
            sb.Append("line-height: 1.4em;\n");
            sb.Append("}\n");
            // These field and button rules exist only in this shared header. They style the
            // initialization form, and the key page does not get them.
            sb.Append("input, textarea, select{\n");
            sb.Append("width:99%;\n");
            sb.Append("min-height: 50px;\n");
            sb.Append("margin-bottom:20px;\n");
            sb.Append("}\n");
            sb.Append(".btn-primary{\n");
            sb.Append("color: #fff; background-color: #0070FF; text-decoration: none; border:transparent; font-weight: 700; padding: 10px 30px; border-radius: 5px; display: inline-block; margin-top: 20px\n");
            sb.Append("}\n");
            sb.Append("</style>\n");
            sb.Append("\n");
            sb.Append("<style type=\"text/css\" media=\"screen\">\n");
            sb.Append("@media screen {\n");
            sb.Append("\n");
            // The media query applies only on screens and forces Arial on cells and headings,
            // overriding fonts a renderer may substitute.
            sb.Append("/*Thanks Outlook 2013! http://goo.gl/XLxpyl*/\n");
            sb.Append("td,\n");
            sb.Append("h1,\n");
            sb.Append("h2,\n");
            sb.Append("h3 {\n");
            sb.Append("font-family: 'Arial', sans-serif !important;\n");
            sb.Append("}\n");
            sb.Append("}\n");
            sb.Append("</style>\n");
            sb.Append("\n");
            // On screens at most 480 pixels wide, tables with class w320 shrink to 320 pixels. No
            // table in these pages uses that class.
            sb.Append("<style type=\"text/css\" media=\"only screen and (max-width: 480px)\">\n");
            sb.Append("@media only screen and (max-width: 480px) {\n");
            sb.Append("table[class=\"w320\"] {\n");
            sb.Append("width: 320px !important;\n");
            sb.Append("}\n");
            sb.Append("}\n");
            sb.Append("</style>\n");
            sb.Append("</head>\n");
            sb.Append("\n");
            sb.Append("<body\n");
            sb.Append("style=\"padding: 40px 0; margin:0; display:block; background-color:#221C1D; -webkit-text-size-adjust:none; font-family: Arial, sans-serif; font-weight: 400; font-size: 16px;\">\n");
            sb.Append("<table style=\"border-collapse: collapse; width: 100%; height: 100%;\" cellpadding=\"0\" cellspacing=\"0\">\n");
            sb.Append("<tbody>\n");
            sb.Append("<tr>\n");
            sb.Append("<td style=\"width: 100%; vertical-align: top\">\n");
            sb.Append("\n");
            sb.Append("<!-- START TABLE INNER CONTENT -->\n");
            sb.Append("<table style=\"border-collapse: collapse; width: 100%; max-width: 600px; margin: 0 auto;\"\n");
            sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
            sb.Append("<tbody>\n");
            sb.Append("<tr>\n");
            sb.Append("<td>\n");
            sb.Append("\n");
            sb.Append("<!-- START LOGO -->\n");
            sb.Append("<table\n");
            sb.Append("style=\"border-collapse: collapse; width: 100%; margin: 0; background-color: #2B2522; color: #ffffff; text-align: left;\"\n");
            sb.Append("cellpadding=\"0\" cellspacing=\"0\">\n");
            sb.Append("<tbody>\n");
            sb.Append("<tr>\n");
            sb.Append("<td style=\"padding: 40px 30px 25px;\">\n");
            // The logo link and image are fixed markup with no values from the caller. The header
            // is therefore identical on every page that uses it.
            sb.Append("<a href=\"https://games.example/\" style=\"color: #ffffff;\">\n");
            sb.Append("<img src=\"https://gamer-assets.example/assets/img/ZenbeRex-Games.1e264523.svg\"\n");
            sb.Append("width=\"120\" alt=\"ZenbeRex\"></a>\n");
            sb.Append("</td>\n");
            sb.Append("</tr>\n");
            sb.Append("</tbody>\n");
            sb.Append("</table>\n");
            sb.Append("<!-- END LOGO -->\n");
            return sb.ToString();
        }
    }
}
