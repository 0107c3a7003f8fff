# Launcher that the file association runs: bin\viewer.exe beside it, with the same arguments.
& "$PSScriptRoot\bin\viewer.exe" @args
