// Stand-in for Tpm2Lib's sessions and policy tree: the members the collector (Validation.Collector) calls.
namespace Tpm2Lib
{
    public abstract class SessionBase { }

    /// <summary>A password authorisation.</summary>
    public class Pwap : SessionBase
    {
        public Pwap(byte[] authValue) { }
    }

    /// <summary>An HMAC or policy session that the TPM started.</summary>
    public class AuthSession : SessionBase
    {
        public readonly TpmHandle Handle;
        public readonly TpmSe SessionType;

        internal AuthSession(TpmHandle handle, TpmSe sessionType)
        {
            Handle = handle; SessionType = sessionType;
        }

        public static implicit operator TpmHandle(AuthSession session) => session.Handle;

        /// <summary>Runs the tree's policy commands against this session.</summary>
        public void RunPolicy(Tpm2 tpm, PolicyTree policy)
        {
            var root = policy.Root;
            if (root != null)
            {
                tpm.PolicySecret(root.AuthorityHandle, this, Array.Empty<byte>(), root.CpHash, root.PolicyRef,
                    root.ExpirationTime, out _);
            }
        }
    }

    public class PolicyTree
    {
        internal TpmPolicySecret Root;

        public PolicyTree(TpmAlgId hashAlg) { }

        public void SetPolicyRoot(TpmPolicySecret root) => Root = root;
    }

    /// <summary>A TPM2_PolicySecret assertion on an authority (such as the endorsement hierarchy).</summary>
    public class TpmPolicySecret
    {
        public readonly TpmHandle AuthorityHandle;
        public readonly int ExpirationTime;
        public readonly byte[] CpHash;
        public readonly byte[] PolicyRef;

        public TpmPolicySecret(TpmHandle authorityHandle, bool useNonceTpm, int expirationTime, byte[] cpHash,
            byte[] policyRef, string branchId)
        {
            AuthorityHandle = authorityHandle; ExpirationTime = expirationTime; CpHash = cpHash; PolicyRef = policyRef;
        }
    }
}
