#!/bin/sh
# Tests the launcher's two jobs on packages laid out in a temporary folder. Run by `make test`.
exe=build/PortableLauncher.exe
tmp=$(mktemp -d)
trap 'rm -rf "$tmp"' EXIT
passed=0
failed=0
check() { # a name, then a command that succeeds when the check holds
	name=$1
	shift
	if "$@"; then passed=$((passed + 1)); else failed=$((failed + 1)); echo "FAIL: $name"; fi
}

# An incomplete package: the Python runtime is there but app/ is not.
pkg=$tmp/incomplete
mkdir -p "$pkg/runtime" && cp "$exe" "$pkg/" && : > "$pkg/runtime/pythonw.exe"
timeout 60 xvfb-run -a sh -c '
	mono "$1/PortableLauncher.exe" &
	launcher=$!
	window=$(timeout 30 xdotool search --sync --name "V7.1.1" | head -n 1)
	xdotool getwindowname "$window" > "$1/title"
	xdotool key Return
	wait $launcher
	echo $? > "$1/status"' sh "$pkg"
check "message box title" [ "$(cat "$pkg/title")" = "影像技术智能排班系统 V7.1.1 通用排班版" ]
check "incomplete package exits with 1" [ "$(cat "$pkg/status")" = 1 ]
check "incomplete package is logged" grep -qF "请先完整解压软件包，再双击启动文件；请保留 app 和 runtime 文件夹。" "$pkg/启动器日志.txt"

# A complete package in a folder with a space: the app gets the folder and the arguments unchanged.
pkg="$tmp/with space"
mkdir -p "$pkg" && cp "$exe" "$pkg/" && cp -R stubs/runtime stubs/app "$pkg/"
timeout 60 mono "$pkg/PortableLauncher.exe" 'two words' 'a\"b' '' 'C:\Tool\' > "$tmp/output"
check "launch exits with the app's 0" [ $? -eq 0 ]
printf '%s\n' "$pkg" --portable-home "$pkg/" 'two words' 'a\"b' '' 'C:\Tool\' > "$tmp/expected"
check "app gets folder and arguments" cmp "$tmp/expected" "$tmp/output"
echo 'raise SystemExit(3)' > "$pkg/app/portable_entry.py"
timeout 60 mono "$pkg/PortableLauncher.exe"
check "launch exits with the app's 3" [ $? -eq 3 ]

echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ]
