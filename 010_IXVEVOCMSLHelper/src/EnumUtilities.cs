using IXVEVO.SecureUtilityLib.ProtectedKeyManager;
using System.Security;

namespace IXVEVO.CMSLHelper
{
}
