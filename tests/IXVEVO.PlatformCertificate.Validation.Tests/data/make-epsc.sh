#!/usr/bin/env bash
# Makes the EpSC test data: three P-384 keys (the Attestation key is kept, as epsc-attestation.key,
# for make-device.sh), the Device ID (self-signed), Attestation and Device
# Authentication certificates (epsc-certs.pem, in that order) and a 645-byte version 1 evidence
# (epsc-evidence.bin) signed with the Attestation key, in the layout Validation.Epsc's parser reads and with
# the values Validation.Epsc expects. Run from anywhere; writes beside this script.
set -euo pipefail
cd "$(dirname "$0")"
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT

for k in devid attestation authentication; do
  openssl ecparam -name secp384r1 -genkey -noout -out "$tmp/epsc-$k.key"
done
cp "$tmp/epsc-attestation.key" .

openssl req -x509 -new -key "$tmp/epsc-devid.key" -sha384 -days 7300 -set_serial 1 \
  -subj "/O=IXVEVO/CN=IXVEVO EpSC Device ID Certificate" \
  -addext "basicConstraints=critical,CA:TRUE" -addext "subjectKeyIdentifier=hash" \
  -out "$tmp/devid.pem"
printf 'basicConstraints=critical,CA:FALSE\nsubjectKeyIdentifier=hash\nauthorityKeyIdentifier=keyid\n' > "$tmp/leaf.ext"
serial=2
for k in attestation authentication; do
  name=$([ $k = attestation ] && echo "Attestation" || echo "Device Authentication")
  openssl req -new -key "$tmp/epsc-$k.key" -subj "/O=IXVEVO/CN=IXVEVO EpSC $name Certificate" -out "$tmp/$k.csr"
  openssl x509 -req -in "$tmp/$k.csr" -CA "$tmp/devid.pem" -CAkey "$tmp/epsc-devid.key" -set_serial $serial \
    -sha384 -days 7300 -extfile "$tmp/leaf.ext" -out "$tmp/$k.pem" 2>/dev/null
  serial=$((serial + 1))
done
cat "$tmp/devid.pem" "$tmp/attestation.pem" "$tmp/authentication.pem" > epsc-certs.pem
openssl x509 -in "$tmp/devid.pem" -outform DER -out "$tmp/devid.der"
openssl x509 -in "$tmp/attestation.pem" -outform DER -out "$tmp/attestation.der"

# Signed part, bytes 0..548: version, ECR0 (152), ECR1 (300), nonce (32), Attestation
# certificate SHA-384 (48), UUID (16).
python3 - "$tmp" <<'PY'
import hashlib, sys, uuid
tmp = sys.argv[1]
h = bytes.fromhex
der = lambda n: open(f"{tmp}/{n}.der", "rb").read()
ecr0 = (h("4BA5F0E9") + h("9800") + bytes([0x00, 0x66])
        + h("FE561A3E5C5B4B7F73D22D9394C2471B5D7E458E84EA37CC28384DBC7233CE9704F5DF568DAC068BAA8C126DBC5DD56D1FE67DEF85D2E00F27233D6CCB9CF393")
        + h("98D5D0EB69D238D93DAF65D4CECE3513FE7B359E2197712220C152C31E399D721FBB39B100FF4614F5DE2475397C2211D3A88B8A487B05EDDE88EC4FD3202F84")
        + h("495A5D7E") + h("1000")
        + bytes([0x00, 0x66, 0x06, 0x0F, 0xFF, 0xF0, 0x3A, 0x3A, 0x3A, 0x66]))
ecr1 = (h("5C363539") + h("2C01") + bytes([0x00, 0x03, 0x01]) + h("000000")
        + hashlib.sha384(der("devid")).digest()
        + hashlib.sha384(b"IXVEVO EpSC test firmware").digest()
        + h("E105B01F256503B451D07520C972C50461058AC0B29B832158EEF5F64C28A57965DA4D43A1C1BE598966B7F505D83E25")
        + h("2F112A22CD606F028D7AA7D39524A6DEF5E4E98A98F2AA5B3F40D06308A55299CA77F3082A06CEA37271433F864EFD53")
        + h("E2A77D099537FE741E0E7380938536A4953D54A44FC3328F9FD4F213D512F641B3D91C6DE08B880B85320DFC3FC8182E")
        + h("87C7E7FDE67656201822E77A42E73A4A7C73F52D386E3B83AD4491586E3B7D2498FB177F26FE48B9EBEE86903673AC8E"))
nonce = bytes(range(32))
signed = (bytes([1]) + ecr0 + ecr1 + nonce + hashlib.sha384(der("attestation")).digest()
          + uuid.UUID("6F9619FF-8B86-D011-B42D-00C04FC964FF").bytes_le)
assert (len(ecr0), len(ecr1), len(signed)) == (152, 300, 549)
open(f"{tmp}/signed.bin", "wb").write(signed)
PY
openssl dgst -sha384 -sign epsc-attestation.key -out "$tmp/sig.der" "$tmp/signed.bin"

# The evidence carries the signature as r and s, 48 bytes each.
python3 - "$tmp" <<'PY'
import sys
tmp = sys.argv[1]
sig = open(f"{tmp}/sig.der", "rb").read()
def integer(pos):
    assert sig[pos] == 0x02
    n = sig[pos + 1]
    return int.from_bytes(sig[pos + 2:pos + 2 + n], "big"), pos + 2 + n
start = 3 if sig[1] == 0x81 else 2
r, pos = integer(start)
s, _ = integer(pos)
evidence = open(f"{tmp}/signed.bin", "rb").read() + r.to_bytes(48, "big") + s.to_bytes(48, "big")
assert len(evidence) == 645
open("epsc-evidence.bin", "wb").write(evidence)
PY
echo "EpSC test data written to $(pwd)"
