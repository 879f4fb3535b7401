build/PortableLauncher.exe: src/PortableLauncher.cs
	mkdir -p build
	mcs -target:winexe -r:System.Windows.Forms.dll -out:build/PortableLauncher.exe src/PortableLauncher.cs

test: build/PortableLauncher.exe
	sh tests/launcher_test.sh

.PHONY: test
