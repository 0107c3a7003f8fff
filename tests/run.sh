#!/bin/bash
# Builds, then runs bin/viewer.exe once per case, as a user would; the last line counts the checks.
cd "$(dirname "$0")/.." && dotnet build viewer.csproj || exit 1
t=$(mktemp -d); export HOME=$t MV_DATA=$t/data; unset MV_HOME MV_LAUNCHER
pass=0 fail=0
check() { if [ "$2" = "$3" ]; then ((pass++)); else ((fail++)); echo "FAIL $1: got '$2', want '$3'"; fi; }
v() { rm -f $t/p; xvfb-run -a mono bin/viewer.exe "$@"; }

echo hi > $t/a.html
v $t/a.html --selftest $t/p; check open "$(cat $t/p)" "ok a.html - ModuViewer 1.9.6"
v --selftest $t/p $t/missing.html; check missing "$(cat $t/p)" "failed missing.html - ModuViewer 1.9.6"
check data "$(ls -d $MV_DATA)" $MV_DATA
mkdir $t/app; ln -s $PWD/lib $t/app/lib
echo 2.0.1 > $t/app/version.txt; MV_HOME=$t/app v --selftest $t/p
check version "$(cat $t/p)" "ok ModuViewer 2.0.1"
echo 2.0-beta > $t/app/version.txt; MV_HOME=$t/app v --selftest $t/p
check bad-version "$(cat $t/p)" "ok ModuViewer 1.9.6"

c=$HOME/.mono/registry/CurrentUser/software/classes
cmd=$c/moduviewer.document/shell/open/command/values.xml
export PATH=$PWD/stubs:$PATH
check quiet "$(v --register --quiet)" ""
check command "$(grep -c "Bypass -File &quot;$PWD/run.ps1&quot; &quot;%1&quot;" $cmd)" 1
check progids "$(grep -c 'name="ModuViewer.Document"' $c/.html/openwithprogids/values.xml)" 1
MV_LAUNCHER= v --register --quiet
check no-launcher "$(grep -c "&quot;$PWD/bin/viewer.exe&quot; &quot;%1&quot;" $cmd)" 1
check explorer "$(v --register)" "explorer: ms-settings:defaultapps"
v --unregister
check unregister "$(grep -ril moduviewer $c; find $c -iname 'moduviewer*')" ""
v --unregister; check unregister-again $? 0

echo "$pass passed, $fail failed"
[ $fail = 0 ]
