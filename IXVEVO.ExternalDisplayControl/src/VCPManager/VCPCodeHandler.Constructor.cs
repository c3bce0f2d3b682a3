/*
 * Gives the partial VCPCodeHandler class an empty parameterless constructor that sets no state.
 */
using IXVEVO.ExternalDisplayControl.Interfaces;

namespace IXVEVO.ExternalDisplayControl.VCPManager
{
    public partial class VCPCodeHandler : IVCPCodeHandler
    {
        public VCPCodeHandler(){

        }
    }
}
