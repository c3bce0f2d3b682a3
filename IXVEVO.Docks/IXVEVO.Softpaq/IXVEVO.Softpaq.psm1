<#
.SYNOPSIS
    Downloads a softpaq (sp<Number>.exe) from the softpaq site into the current folder and, with
    -Extract, unpacks it into -DestinationPath (7z, which reads the self-extracting archive).
.NOTES
    IXVEVO_SOFTPAQ_SITE, when set, takes the place of the softpaq site (for example
    http://127.0.0.1:8080/pub/softpaq).
#>
function Get-HPSoftpaq {
    [CmdletBinding()]
    param(
        # The softpaq number, with or without its "sp" prefix.
        [Parameter(Mandatory = $true, Position = 0)]
        [string]$Number,

        [switch]$Extract,

        [string]$DestinationPath
    )

    $n = $Number -replace '^sp', ''
    $site = if ($env:IXVEVO_SOFTPAQ_SITE) { $env:IXVEVO_SOFTPAQ_SITE.TrimEnd('/') } else { 'https://ftp.ext.hp.example/pub/softpaq' }
    $file = Join-Path $PWD.ProviderPath "sp$n.exe"

    Write-Verbose "Downloading $site/sp$n.exe to $file"
    Invoke-WebRequest -Uri "$site/sp$n.exe" -OutFile $file -UserAgent 'CMSL' -ErrorAction Stop

    if ($Extract) {
        Write-Verbose "Extracting $file to $DestinationPath"
        $output = & 7z x -y "-o$DestinationPath" $file 2>&1
        if ($LASTEXITCODE -ne 0) {
            Write-Error "Could not extract $file : $output"
        }
    }
}
