using System.Security;

namespace IXVEVO.CMSLHelper
{
}
