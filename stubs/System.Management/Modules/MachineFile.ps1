# Stand-in for WMI (the Windows management service) as PowerShell's cmdlets see it: the machine file
# named by $env:WMI_MACHINE_FILE, laid out as stubs/System.Management/MachineFile.cs says (class name
# to instances; class names are unique whatever their namespace; the file is any computer asked for).
# CIM datetime text in the file comes back as [datetime], as Get-CimInstance gives it.

$script:CimDateTime = '^(\d{14})\.(\d{6})[+-]\d{3}$'

function Get-MachineInstance
{
    param([string]$ClassName, [string]$Namespace, [string]$ComputerName)

    $path = $env:WMI_MACHINE_FILE
    if (-not $path -or -not (Test-Path -LiteralPath $path))
    {
        throw [System.Runtime.InteropServices.COMException]::new("The RPC server is unavailable: no machine file for $ComputerName (WMI_MACHINE_FILE).", -2147023174)
    }
    $machine = Get-Content -LiteralPath $path -Raw | ConvertFrom-Json
    $class = $machine.PSObject.Properties | Where-Object Name -eq $ClassName | Select-Object -First 1
    if (-not $class)
    {
        throw [System.Runtime.InteropServices.COMException]::new("Invalid class $ClassName in $Namespace on $ComputerName.", -2147217392)
    }
    foreach ($instance in @($class.Value))
    {
        $properties = [ordered]@{}
        foreach ($property in $instance.PSObject.Properties)
        {
            $value = $property.Value
            if ($value -is [string] -and $value -match $script:CimDateTime)
            {
                $value = [datetime]::ParseExact($Matches[1] + '.' + $Matches[2], 'yyyyMMddHHmmss.ffffff', [cultureinfo]::InvariantCulture)
            }
            $properties[$property.Name] = $value
        }
        $properties['PSComputerName'] = $ComputerName
        $result = [pscustomobject]$properties
        $result.PSObject.TypeNames.Insert(0, "Microsoft.Management.Infrastructure.CimInstance#$($Namespace -replace '\\', '/')/$ClassName")
        $result
    }
}

# A WQL condition list as Get-CimInstance -Filter takes it: "Name = 'x' AND Count <> 3" (= <> !=).
function Test-MachineFilter
{
    param($Instance, [string]$Filter)

    if (-not $Filter) { return $true }
    foreach ($condition in ($Filter -split '\s+and\s+'))
    {
        if ($condition -notmatch '^\s*(\w+)\s*(=|<>|!=)\s*(?:''([^'']*)''|"([^"]*)"|(\S+))\s*$')
        {
            throw [System.ArgumentException]::new("Invalid query: $Filter")
        }
        $expected = "$($Matches[3])$($Matches[4])$($Matches[5])"
        $operator = $Matches[2]
        $property = $Instance.PSObject.Properties[$Matches[1]]
        if (-not $property) { return $false }
        $actual = $property.Value
        if ($actual -is [bool]) { $actual = [int]$actual }
        $equal = "$actual" -eq $expected
        if (($operator -eq '=') -ne $equal) { return $false }
    }
    return $true
}

function New-MachineError
{
    param($Exception, [string]$ErrorId, [System.Management.Automation.ErrorCategory]$Category, $Target)

    [System.Management.Automation.ErrorRecord]::new($Exception, $ErrorId, $Category, $Target)
}
