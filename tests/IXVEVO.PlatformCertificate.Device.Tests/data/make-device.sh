#!/usr/bin/env bash
# Makes the device test data: a test TPM vendor chain (root, intermediate) and the simulated TPM's
# EK certificate (tpm/nv-01C00002.bin, the TCG index of the RSA EK certificate); the platform
# certificates that Certificate.Creator builds over that EK for the WMI repository's PC (platform.cer) and for
# another serial number (platform-other.cer); and tpm-chain.cab, the vendor's certificates as
# the code looks for them, made with gcab and signed with osslsigncode by a signer under
# cab-root.cer (the test root that the tests place in the user root store for the run); and the
# WMI repository's EpSC entries from the EpSC test data.
# Needs openssl, gcab, osslsigncode and the built assemblies of Validation.Collector and Certificate.Creator (the test project's
# output folder): make-device.sh <folder with the built assemblies>. Writes beside this script.
set -euo pipefail
bin=$(realpath "$1")
cd "$(dirname "$0")"
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT

ca() { # name subject issuer-name (empty: self-signed) serial
  openssl ecparam -name secp384r1 -genkey -noout -out "$tmp/$1.key"
  printf 'basicConstraints=critical,CA:TRUE\nkeyUsage=critical,keyCertSign,cRLSign\nsubjectKeyIdentifier=hash\n%s' \
    "$([ -n "$3" ] && echo 'authorityKeyIdentifier=keyid')" > "$tmp/$1.ext"
  openssl req -new -key "$tmp/$1.key" -subj "$2" -out "$tmp/$1.csr"
  if [ -z "$3" ]; then
    openssl x509 -req -in "$tmp/$1.csr" -signkey "$tmp/$1.key" -set_serial "$4" -sha384 -days 7300 -extfile "$tmp/$1.ext" -out "$tmp/$1.pem" 2>/dev/null
  else
    openssl x509 -req -in "$tmp/$1.csr" -CA "$tmp/$3.pem" -CAkey "$tmp/$3.key" -set_serial "$4" -sha384 -days 7300 -extfile "$tmp/$1.ext" -out "$tmp/$1.pem" 2>/dev/null
  fi
}
ca tpm-root "/O=IXVEVO Test/CN=Test TPM Root CA" "" 1
ca tpm-ica "/O=IXVEVO Test/CN=Test TPM Intermediate CA" tpm-root 2
openssl genrsa -out "$tmp/ek.key" 2048 2>/dev/null
openssl req -new -key "$tmp/ek.key" -subj "/CN=Test TPM Endorsement Key" -out "$tmp/ek.csr"
printf 'basicConstraints=critical,CA:FALSE\nkeyUsage=critical,keyEncipherment\nauthorityKeyIdentifier=keyid\n' > "$tmp/ek.ext"
openssl x509 -req -in "$tmp/ek.csr" -CA "$tmp/tpm-ica.pem" -CAkey "$tmp/tpm-ica.key" -set_serial 0x4B3C2D1E -sha384 -days 7300 -extfile "$tmp/ek.ext" -out "$tmp/ek.pem" 2>/dev/null
mkdir -p tpm
openssl x509 -in "$tmp/ek.pem" -outform DER -out tpm/nv-01C00002.bin
openssl x509 -in "$tmp/tpm-root.pem" -outform DER -out tpm-root.cer
openssl x509 -in "$tmp/tpm-ica.pem" -outform DER -out tpm-ica.cer

# The CAB: the vendor's folder is named as the code maps the repository's Win32_Tpm.ManufacturerId.
ca cab-root "/O=Microsoft Corporation/CN=IXVEVO Test CAB Signing Root" "" 1
openssl ecparam -name prime256v1 -genkey -noout -out "$tmp/cab-signer.key"
openssl req -new -key "$tmp/cab-signer.key" -subj "/O=IXVEVO Test/CN=IXVEVO Test CAB Signer" -out "$tmp/cab-signer.csr"
printf 'basicConstraints=critical,CA:FALSE\nkeyUsage=critical,digitalSignature\nextendedKeyUsage=codeSigning\nauthorityKeyIdentifier=keyid\n' > "$tmp/cab-signer.ext"
openssl x509 -req -in "$tmp/cab-signer.csr" -CA "$tmp/cab-root.pem" -CAkey "$tmp/cab-root.key" -set_serial 2 -sha256 -days 7300 -extfile "$tmp/cab-signer.ext" -out "$tmp/cab-signer.pem" 2>/dev/null
openssl x509 -in "$tmp/cab-root.pem" -outform DER -out cab-root.cer
mkdir -p "$tmp/cab/Infineon/RootCA" "$tmp/cab/Infineon/IntermediateCA"
cp tpm-root.cer "$tmp/cab/Infineon/RootCA/TestTpmRootCA.cer"
cp tpm-ica.cer "$tmp/cab/Infineon/IntermediateCA/TestTpmIntermediateCA.cer"
(cd "$tmp/cab" && gcab -c "$tmp/unsigned.cab" Infineon/RootCA/TestTpmRootCA.cer Infineon/IntermediateCA/TestTpmIntermediateCA.cer)
rm -f tpm-chain.cab
osslsigncode sign -certs "$tmp/cab-signer.pem" -key "$tmp/cab-signer.key" -h sha256 -in "$tmp/unsigned.cab" -out tpm-chain.cab >/dev/null

# The repository's EpSC part: the certificates, ECRs and Attestation key of the EpSC test data
# (../../IXVEVO.PlatformCertificate.Validation.Tests/data, made by make-epsc.sh), which the
# stand-in's hpqBIOSInt1024 uses to build and sign the evidence.
python3 - ../../../stubs/WmiStandIn/repository.json ../../IXVEVO.PlatformCertificate.Validation.Tests/data <<'PY'
import json, re, sys
repository, epsc = sys.argv[1], sys.argv[2]
s = open(repository).read()
certificates = re.findall(r"-----BEGIN CERTIFICATE-----(.*?)-----END", open(f"{epsc}/epsc-certs.pem").read(), re.S)
for name, body in zip(["Device ID", "Attestation", "Device Authentication"], certificates):
    s = re.sub(r'("IXVEVO EpSC %s Certificate"\},\s*"Value": \{"string": ")[^"]*' % name, lambda m: m.group(1) + "".join(body.split()), s)
evidence = open(f"{epsc}/epsc-evidence.bin", "rb").read()
for name, part in (("EpscEcr0", evidence[1:153]), ("EpscEcr1", evidence[153:453])):
    s = re.sub(r'("%s": \{"uint8\[\]": ")[0-9A-F]*' % name, lambda m: m.group(1) + part.hex().upper(), s)
key = json.dumps(open(f"{epsc}/epsc-attestation.key").read())
s = re.sub(r'("EpscAttestationKey": \{"string": )"[^"]*"', lambda m: m.group(1) + key, s)
open(repository, "w").write(s)
PY

# The platform certificates, from the repository's PC as Validation.Collector reads it.
cat > "$tmp/platform.ps1" <<PS
\$ErrorActionPreference = 'Stop'
Add-Type -Path '$bin/IXVEVO.PlatformCertificate.Validation.Collector.dll', '$bin/IXVEVO.PlatformCertificate.Certificate.Creator.dll'
\$pc = [IXVEVO.PlatformCertificate.Validation.Collector.Certificate.Services.PlatformCertificateDataService]::new().LoadFromDevice()
\$ids = \$pc.AllComponentIdentifiers
\$components = [System.Collections.Generic.List[IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.Component]]::new()
foreach (\$id in @(\$ids.BaseboardComponentIdentifier, \$ids.BiosComponentIdentifier, \$ids.ChassisComponentIdentifier, \$ids.CpuComponentIdentifier) + \$ids.GfxComponentIdentifiers + \$ids.NicComponentIdentifiers + \$ids.RamComponentIdentifiers + \$ids.StorageComponentIdentifiers) {
  if (\$null -eq \$id) { continue }
  \$class = [IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.ComponentClass]::new(\$id.ComponentClass.ComponentClassRegistry.ToAsn1Object().Id, \$id.ComponentClass.ComponentClassValue)
  \$components.Add([IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.Component]::new(\$class, \$id.ComponentManufacturer, \$id.ComponentManufacturerId, \$id.ComponentModel, \$id.ComponentSerial, "\$(\$id.FieldReplaceable)".ToLower(), \$id.ComponentRevision, \$null))
}
\$bcu = (\$pc.PlatformProperties | ForEach-Object { @{ 'Feature Byte' = 'Feature Byte'; 'UUID' = 'Universally Unique Identifier (UUID)' }[\$_.PropertyName]; \$_.PropertyValue }) -join "\`n"
\$ek = [System.Security.Cryptography.X509Certificates.X509Certificate2]::new('$PWD/tpm/nv-01C00002.bin')
foreach (\$made in @(@('platform.cer', \$pc.PlatformSerial.Utf8String, '1A2B'), @('platform-other.cer', '5CG0000ABC', '1A2C'))) {
  \$platform = [IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.Platform]::new(\$pc.PlatformManufacturer.Utf8String, \$pc.PlatformModel.Utf8String, \$pc.PlatformVersion.Utf8String, \$made[1])
  \$device = [IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.DeviceComponent]::new(\$platform, \$components, [System.Collections.Generic.List[IXVEVO.PlatformCertificate.Certificate.Creator.Model.DeviceComponent.Property]]::new())
  \$certificate = [IXVEVO.PlatformCertificate.Certificate.Creator.PlatformCertificate]::new().GenerateBaseCertificate(\$device, \$ek, 'CN=IXVEVO Test Platform CA', \$made[2], "\$bcu\`n", \$false, [IXVEVO.PlatformCertificate.Certificate.Creator.EpSC.Models.EpscFiles]::new(), \$false, [byte[]]@())
  [System.IO.File]::WriteAllBytes("$PWD/\$(\$made[0])", \$certificate.GetEncoded())
}
PS
IXVEVO_WMI_REPOSITORY=$(realpath ../../../stubs/WmiStandIn/repository.json) dotnet pwsh -NoProfile -File "$tmp/platform.ps1"
echo "Device test data written to $(pwd)"
